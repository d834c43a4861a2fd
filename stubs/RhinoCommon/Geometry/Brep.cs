/*
 * Stand-in for RhinoCommon's Rhino.Geometry.GeometryBase, Brep and Extrusion. The only solids
 * here are axis-aligned boxes: a Brep or an Extrusion is the box it fills, so the boolean
 * intersection of boxes is computed exactly.
 */
using System.Collections.Generic;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public abstract class GeometryBase
    {
        public abstract ObjectType ObjectType { get; }

        public abstract bool IsValid { get; }

        public abstract BoundingBox GetBoundingBox(bool accurate);
    }

    public class Brep : GeometryBase
    {
        private readonly BoundingBox m_box;

        internal Brep(BoundingBox box) => m_box = box;

        public override ObjectType ObjectType => ObjectType.Brep;

        public override bool IsValid => m_box.HasVolume(0);

        public override BoundingBox GetBoundingBox(bool accurate) => m_box;

        /// <returns>The box solid, or null when the box has no volume.</returns>
        public static Brep CreateFromBox(BoundingBox box) => box.HasVolume(0) ? new Brep(box) : null;

        /// <returns>
        /// The overlap of each solid of the first set with each of the second that share more than
        /// the tolerance on every axis; empty when none do.
        /// </returns>
        public static Brep[] CreateBooleanIntersection(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance)
        {
            var result = new List<Brep>();
            foreach (Brep a in firstSet)
            {
                foreach (Brep b in secondSet)
                {
                    BoundingBox overlap = BoundingBox.Intersection(a.m_box, b.m_box);
                    if (overlap.HasVolume(tolerance)) result.Add(new Brep(overlap));
                }
            }
            return result.ToArray();
        }

        public Brep DuplicateBrep() => new Brep(m_box);
    }

    public class Extrusion : GeometryBase
    {
        private readonly BoundingBox m_box;

        /// <summary>A box extruded along Z (for the host, which reads boxes from its model file).</summary>
        internal Extrusion(BoundingBox box) => m_box = box;

        public override ObjectType ObjectType => ObjectType.Extrusion;

        public override bool IsValid => m_box.HasVolume(0);

        public override BoundingBox GetBoundingBox(bool accurate) => m_box;

        public Brep ToBrep() => new Brep(m_box);
    }
}
