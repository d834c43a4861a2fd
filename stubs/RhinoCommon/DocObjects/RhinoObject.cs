/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.RhinoObject and ObjRef: an object of a document
 * (its geometry and its own attributes) and a reference to one, as object getters return them.
 * Changes made through Attributes apply at once; CommitChanges has nothing left to do.
 */
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public ObjectAttributes Attributes { get; }

        public GeometryBase Geometry { get; }

        public ObjectType ObjectType => Geometry.ObjectType;

        public bool IsHidden => !Attributes.Visible;

        public bool IsLocked => Attributes.Locked;

        internal bool Selected { get; set; }

        internal bool Deleted { get; set; }

        /// <returns>0 when not selected, 2 when selected (Rhino's value for a persistent selection).</returns>
        public int IsSelected(bool checkSubObjects) => Selected ? 2 : 0;

        public bool CommitChanges() => !Deleted;
    }

    public class ObjRef
    {
        private readonly RhinoObject m_object;

        internal ObjRef(RhinoObject rhinoObject) => m_object = rhinoObject;

        public RhinoObject Object() => m_object;

        public GeometryBase Geometry() => m_object.Geometry;
    }
}
