/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.Tables.GroupTable: named groups by index. A deleted
 * group keeps its index (indices are never reused) but is no longer found by name.
 */
using System;
using System.Collections.Generic;

namespace Rhino.DocObjects.Tables
{
    public sealed class GroupTable
    {
        private readonly List<string> m_names = new List<string>();
        private readonly List<bool> m_deleted = new List<bool>();

        internal GroupTable() { }

        /// <returns>The new group's index, or -1 when a group of that name exists.</returns>
        public int Add(string groupName)
        {
            if (!string.IsNullOrEmpty(groupName) && Find(groupName) >= 0) return -1;
            m_names.Add(groupName);
            m_deleted.Add(false);
            return m_names.Count - 1;
        }

        /// <returns>The index of the group with the name, or -1.</returns>
        public int Find(string groupName)
        {
            for (int i = 0; i < m_names.Count; i++)
            {
                if (!m_deleted[i] && !string.IsNullOrEmpty(groupName) && string.Equals(m_names[i], groupName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        public bool Delete(int groupIndex)
        {
            if (groupIndex < 0 || groupIndex >= m_names.Count || m_deleted[groupIndex]) return false;
            m_deleted[groupIndex] = true;
            return true;
        }

        internal string GetName(int groupIndex) => groupIndex >= 0 && groupIndex < m_names.Count ? m_names[groupIndex] : null;
    }
}
