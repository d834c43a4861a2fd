/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.Tables.ObjectTable: the document's objects in the
 * order they were added. Enumeration, like Rhino's default object enumeration, walks a snapshot of
 * the objects that are neither deleted nor hidden (locked ones included), so a loop may add or
 * delete objects. Added attributes are copied, never shared with the caller, as in Rhino. As in
 * Rhino, locked or hidden objects cannot be deleted or selected, and hiding or locking an object
 * unselects it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    public sealed class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly List<RhinoObject> m_objects = new List<RhinoObject>();

        internal ObjectTable() { }

        private IEnumerable<RhinoObject> Live => m_objects.Where(o => !o.Deleted);

        public int Count => Live.Count();

        public Guid Add(GeometryBase geometry) => Add(geometry, null);

        /// <returns>The new object's Id, or Guid.Empty for missing or invalid geometry.</returns>
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null || !geometry.IsValid) return Guid.Empty;
            var rhinoObject = new RhinoObject(geometry, attributes?.Duplicate() ?? new ObjectAttributes());
            m_objects.Add(rhinoObject);
            return rhinoObject.Id;
        }

        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);

        /// <returns>The object, or null when no object that is not deleted has the Id.</returns>
        public RhinoObject Find(Guid objectId) => Live.FirstOrDefault(o => o.Id == objectId);

        public RhinoObject[] FindByGroup(int groupIndex) =>
            Live.Where(o => o.Attributes.GetGroupList()?.Contains(groupIndex) == true).ToArray();

        /// <returns>The objects on the layer; an empty array when there are none.</returns>
        public RhinoObject[] FindByLayer(Layer layer) => Live.Where(o => o.Attributes.LayerIndex == layer.Index).ToArray();

        public bool Delete(RhinoObject obj, bool quiet)
        {
            if (obj == null || obj.Deleted || obj.IsLocked || obj.IsHidden || !m_objects.Contains(obj)) return false;
            obj.Deleted = true;
            obj.Selected = false;
            return true;
        }

        public bool Hide(RhinoObject obj, bool ignoreLayerMode)
        {
            if (obj == null || obj.Deleted || obj.IsHidden) return false;
            obj.Attributes.Visible = false;
            obj.Selected = false;
            return true;
        }

        public bool Lock(Guid objectId, bool ignoreLayerMode)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null || obj.IsLocked) return false;
            obj.Attributes.Locked = true;
            obj.Selected = false;
            return true;
        }

        public bool Select(Guid objectId)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null || obj.IsLocked || obj.IsHidden) return false;
            obj.Selected = true;
            return true;
        }

        /// <summary>Every object not deleted, hidden ones included, for the host's document print.</summary>
        internal RhinoObject[] AllObjects() => Live.ToArray();

        public IEnumerator<RhinoObject> GetEnumerator() => Live.Where(o => !o.IsHidden).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
