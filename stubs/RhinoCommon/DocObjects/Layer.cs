/*
 * Stand-in for RhinoCommon's Rhino.DocObjects.Layer. A layer made with new Layer is only a
 * description; LayerTable.Add copies it into the document, giving the copy an Id and an Index.
 * FullPath joins the names of the parent chain with "::", e.g. "ixvirenbem::room".
 */
using System;
using System.Drawing;
using Rhino.DocObjects.Tables;

namespace Rhino.DocObjects
{
    public sealed class Layer
    {
        public string Name { get; set; }

        public Color Color { get; set; } = Color.Black;

        /// <summary>Empty until the layer is added to a document.</summary>
        public Guid Id { get; internal set; }

        /// <summary>Id of the parent layer; empty for a top-level layer.</summary>
        public Guid ParentLayerId { get; set; }

        /// <summary>Position in the document's layer table; -1 for a layer not in a document.</summary>
        public int Index { get; internal set; } = -1;

        internal LayerTable Table { get; set; }

        public string FullPath
        {
            get
            {
                Layer parent = Table?.FindId(ParentLayerId);
                return parent == null ? Name : parent.FullPath + "::" + Name;
            }
        }
    }
}
