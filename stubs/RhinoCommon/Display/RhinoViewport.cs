/*
 * Stand-in for RhinoCommon's Rhino.Display.RhinoViewport. The plug-in only declares a field of
 * this type; views are not rebuilt here.
 */
namespace Rhino.Display
{
    public sealed class RhinoViewport
    {
    }
}
