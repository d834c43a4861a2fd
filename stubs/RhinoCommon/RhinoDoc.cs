/*
 * Stand-in for RhinoCommon's Rhino.RhinoDoc: a model document held in memory. A new document
 * uses millimetres with an absolute tolerance of 0.01, has no file path and holds one layer,
 * "Default", which new objects use unless their attributes name another layer.
 */
using System;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace Rhino
{
    public sealed class RhinoDoc
    {
        private static uint s_lastSerialNumber;

        private RhinoDoc()
        {
            RuntimeSerialNumber = ++s_lastSerialNumber;
            Layers.Add(new Layer { Name = "Default" });
        }

        /// <summary>The document commands work on; the host sets it.</summary>
        public static RhinoDoc ActiveDoc { get; set; }

        /// <summary>
        /// Makes a new empty document. No 3dm reader exists here, so a template path is refused.
        /// </summary>
        public static RhinoDoc CreateHeadless(string file3dmTemplatePath)
        {
            if (!string.IsNullOrEmpty(file3dmTemplatePath))
                throw new NotSupportedException("3dm templates cannot be read by the RhinoCommon stand-in.");
            return new RhinoDoc();
        }

        /// <summary>Changing the unit does not scale the model, as in Rhino.</summary>
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;

        public double ModelAbsoluteTolerance { get; set; } = 0.01;

        /// <summary>The 3dm file of the document; null, since documents here are never saved.</summary>
        public string Path => null;

        public uint RuntimeSerialNumber { get; }

        public StringTable Strings { get; } = new StringTable();
        public LayerTable Layers { get; } = new LayerTable();
        public ObjectTable Objects { get; } = new ObjectTable();
        public GroupTable Groups { get; } = new GroupTable();
        public FontTable Fonts { get; } = new FontTable();
        public ViewTable Views { get; } = new ViewTable();
    }
}
