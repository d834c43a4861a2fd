/*
 * Stand-in for RhinoCommon's Rhino.Geometry.TextEntity and TextJustification: a text annotation.
 * Glyphs are not laid out, so its bounding box is the point at the origin of its plane.
 */
using System.Drawing;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public class TextEntity : GeometryBase
    {
        public string PlainText { get; set; }
        public Plane Plane { get; set; }
        public double TextHeight { get; set; } = 1.0;
        public TextJustification Justification { get; set; }
        public bool MaskEnabled { get; set; }
        public Color MaskColor { get; set; }
        public double MaskOffset { get; set; }
        public int FontIndex { get; set; }

        public override ObjectType ObjectType => ObjectType.Annotation;

        /// <summary>A text needs some characters.</summary>
        public override bool IsValid => !string.IsNullOrEmpty(PlainText);

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Plane.Origin, Plane.Origin);
    }

    public enum TextJustification
    {
        None = 0,
        Left = 1,
        Center = 2,
        Right = 4,
    }
}
