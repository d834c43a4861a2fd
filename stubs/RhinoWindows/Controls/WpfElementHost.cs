/*
 * Stand-in for RhinoWindows' RhinoWindows.Controls.WpfElementHost, which in Rhino is a WinForms
 * ElementHost showing a WPF element inside a dockable panel. Here it only keeps the element it is
 * given, and it deliberately has no WinForms or WPF base class (and no field of such a type):
 * loading a class derived from it (the plug-in's SampleCsWpfPanelHost, named by typeof when the
 * plug-in registers its panel) would otherwise need the WindowsFormsIntegration assembly, which
 * does not exist on Linux, and the plug-in's OnLoad would fail with FileNotFoundException.
 */
namespace RhinoWindows.Controls
{
    public class WpfElementHost
    {
        public WpfElementHost(System.Windows.FrameworkElement wpfElement, object helpTopic)
        {
            WpfElement = wpfElement;
        }

        /// <summary>The hosted System.Windows.FrameworkElement, kept as object (see the top comment).</summary>
        public object WpfElement { get; }
    }
}
