/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.Tables.StringTable (named text stored in the
 * document), FontTable (the fonts text uses) and ViewTable (the views, of which there are none
 * here, so Redraw has nothing to draw).
 */
using System;
using System.Collections.Generic;

namespace Rhino.DocObjects.Tables
{
    public sealed class StringTable
    {
        private readonly SortedDictionary<string, string> m_values = new SortedDictionary<string, string>(StringComparer.Ordinal);

        internal StringTable() { }

        internal IEnumerable<KeyValuePair<string, string>> Entries => m_values;

        /// <returns>null when the key is missing.</returns>
        public string GetValue(string key) => m_values.TryGetValue(key, out string value) ? value : null;

        /// <returns>The previous value, or null.</returns>
        public string SetString(string key, string value)
        {
            string previous = GetValue(key);
            m_values[key] = value;
            return previous;
        }
    }

    public sealed class FontTable
    {
        private readonly List<(string Face, bool Bold, bool Italic)> m_fonts = new List<(string, bool, bool)>();

        internal FontTable() { }

        /// <returns>The index of the font, added when it is not yet in the table.</returns>
        public int FindOrCreate(string face, bool bold, bool italic)
        {
            int index = m_fonts.IndexOf((face, bold, italic));
            if (index >= 0) return index;
            m_fonts.Add((face, bold, italic));
            return m_fonts.Count - 1;
        }
    }

    public sealed class ViewTable
    {
        internal ViewTable() { }

        public void Redraw() { }
    }
}
