/*
 * Stand-in for RhinoWindows' RhinoWindows.Forms.Controls.ViewportControl, the WinForms control in
 * which Rhino draws a viewport. The renderer is not rebuilt, so this is a blank control with the
 * viewport it shows.
 */
namespace RhinoWindows.Forms.Controls
{
    public class ViewportControl : System.Windows.Forms.Control
    {
        public Rhino.Display.RhinoViewport Viewport { get; } = new Rhino.Display.RhinoViewport();
    }
}
