/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.ObjectAttributes, ObjectColorSource and ObjectType:
 * the per-object settings (layer, colour, visibility, groups, user text) and the kinds of
 * geometry, with Rhino's values. The locked state, kept in Rhino's object mode, is held here too,
 * so Duplicate copies it along with everything else.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Rhino.DocObjects
{
    public class ObjectAttributes
    {
        private readonly Dictionary<string, string> m_userStrings = new Dictionary<string, string>();
        private readonly List<int> m_groups = new List<int>();

        public int LayerIndex { get; set; }

        public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;

        /// <summary>Drawn only when ColorSource is ColorFromObject.</summary>
        public Color ObjectColor { get; set; } = Color.Black;

        /// <summary>false for a hidden object.</summary>
        public bool Visible { get; set; } = true;

        internal bool Locked { get; set; }

        /// <summary>User text sorted by key, for printing.</summary>
        internal SortedDictionary<string, string> UserStrings => new SortedDictionary<string, string>(m_userStrings, StringComparer.Ordinal);

        /// <returns>null when the key is missing.</returns>
        public string GetUserString(string key) => m_userStrings.TryGetValue(key, out string value) ? value : null;

        /// <summary>A null value removes the key.</summary>
        public bool SetUserString(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) return false;
            if (value == null) m_userStrings.Remove(key);
            else m_userStrings[key] = value;
            return true;
        }

        public void AddToGroup(int groupIndex)
        {
            if (groupIndex >= 0 && !m_groups.Contains(groupIndex)) m_groups.Add(groupIndex);
        }

        /// <returns>The group indices, or null when the object is in no group (as in Rhino).</returns>
        public int[] GetGroupList() => m_groups.Count == 0 ? null : m_groups.ToArray();

        public ObjectAttributes Duplicate()
        {
            var copy = new ObjectAttributes
            {
                LayerIndex = LayerIndex,
                ColorSource = ColorSource,
                ObjectColor = ObjectColor,
                Visible = Visible,
                Locked = Locked,
            };
            foreach (var pair in m_userStrings) copy.m_userStrings[pair.Key] = pair.Value;
            copy.m_groups.AddRange(m_groups);
            return copy;
        }
    }

    public enum ObjectColorSource
    {
        ColorFromLayer = 0,
        ColorFromObject = 1,
        ColorFromMaterial = 2,
        ColorFromParent = 3,
    }

    [Flags]
    public enum ObjectType : uint
    {
        None = 0,
        Point = 1,
        PointSet = 2,
        Curve = 4,
        Surface = 8,
        Brep = 0x10,
        Mesh = 0x20,
        Light = 0x100,
        Annotation = 0x200,
        InstanceDefinition = 0x800,
        InstanceReference = 0x1000,
        TextDot = 0x2000,
        Detail = 0x8000,
        Hatch = 0x10000,
        ClipPlane = 0x20000000,
        Extrusion = 0x40000000,
        AnyObject = 0xFFFFFFFF,
    }
}
