/*
 * Stand-in for RhinoCommon's Rhino.Geometry.BoundingBox: an axis-aligned box from Min to Max.
 */
using System;

namespace Rhino.Geometry
{
    public struct BoundingBox
    {
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            Min = new Point3d(minX, minY, minZ);
            Max = new Point3d(maxX, maxY, maxZ);
        }

        public BoundingBox(Point3d min, Point3d max)
        {
            Min = min;
            Max = max;
        }

        public Point3d Min { get; set; }
        public Point3d Max { get; set; }

        public Point3d Center => new Point3d((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2);

        public Vector3d Diagonal => Max - Min;

        /// <summary>Finite corners with Min not above Max on any axis; a single point is valid.</summary>
        public bool IsValid =>
            double.IsFinite(Min.X) && double.IsFinite(Min.Y) && double.IsFinite(Min.Z) &&
            double.IsFinite(Max.X) && double.IsFinite(Max.Y) && double.IsFinite(Max.Z) &&
            Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;

        /// <summary>true when every side is longer than the tolerance.</summary>
        internal bool HasVolume(double tolerance) =>
            IsValid && Max.X - Min.X > tolerance && Max.Y - Min.Y > tolerance && Max.Z - Min.Z > tolerance;

        /// <summary>The common part of two boxes; not valid when they are apart.</summary>
        internal static BoundingBox Intersection(BoundingBox a, BoundingBox b) => new BoundingBox(
            Math.Max(a.Min.X, b.Min.X), Math.Max(a.Min.Y, b.Min.Y), Math.Max(a.Min.Z, b.Min.Z),
            Math.Min(a.Max.X, b.Max.X), Math.Min(a.Max.Y, b.Max.Y), Math.Min(a.Max.Z, b.Max.Z));

        /// <summary>"min - max", e.g. "0,0,0 - 10,10,4".</summary>
        public override string ToString() => $"{Min} - {Max}";
    }
}
