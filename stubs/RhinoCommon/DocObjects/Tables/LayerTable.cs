/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.Tables.LayerTable: the document's layers in the
 * order they were added. Names compare without regard to case, as in Rhino.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.DocObjects.Tables
{
    public sealed class LayerTable : IEnumerable<Layer>
    {
        private readonly List<Layer> m_layers = new List<Layer>();

        internal LayerTable() { }

        public int Count => m_layers.Count;

        public Layer this[int index] => m_layers[index];

        /// <summary>
        /// Adds a copy of the layer with a new Id. Returns its index, or -1 when the name is
        /// empty, the parent is unknown or a sibling under the same parent has the same name.
        /// </summary>
        public int Add(Layer layer)
        {
            if (layer == null || string.IsNullOrEmpty(layer.Name)) return -1;
            if (layer.ParentLayerId != Guid.Empty && FindId(layer.ParentLayerId) == null) return -1;
            if (m_layers.Any(l => l.ParentLayerId == layer.ParentLayerId && SameName(l.Name, layer.Name))) return -1;

            m_layers.Add(new Layer
            {
                Name = layer.Name,
                Color = layer.Color,
                ParentLayerId = layer.ParentLayerId,
                Id = Guid.NewGuid(),
                Index = m_layers.Count,
                Table = this,
            });
            return m_layers.Count - 1;
        }

        /// <returns>The first layer with the name, at any depth, or null.</returns>
        public Layer FindName(string layerName) => m_layers.FirstOrDefault(l => SameName(l.Name, layerName));

        /// <returns>The index of the layer with the full path ("parent::child"), or notFoundReturnValue.</returns>
        public int FindByFullPath(string layerPath, int notFoundReturnValue) =>
            m_layers.FirstOrDefault(l => SameName(l.FullPath, layerPath))?.Index ?? notFoundReturnValue;

        internal Layer FindId(Guid id) => id == Guid.Empty ? null : m_layers.FirstOrDefault(l => l.Id == id);

        private static bool SameName(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public IEnumerator<Layer> GetEnumerator() => m_layers.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
