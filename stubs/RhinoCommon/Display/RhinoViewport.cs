/*
 * Stand-in for RhinoCommon's Rhino.Display.RhinoViewport. The plug-in only keeps the viewport of a
 * ViewportControl; views are not rebuilt here.
 */
namespace Rhino.Display
{
    public sealed class RhinoViewport
    {
    }
}
