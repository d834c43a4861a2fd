/*
 * Opens View_TechViewport inside a new 1200 by 800 WPF window centred on screen, shown
 * non-modally, and reports success on the command line.
 */
using System;
using System.Windows;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;

namespace DorroNex.Commands
{
    public class Command_TechViewport : Command
    {
        public override string EnglishName => "TechViewport";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Any exception while building or showing the window is printed and turned into a
            // failure result instead of escaping the command.
            try
            {
                var viewport = new DorroNex.Views.View_TechViewport();
                var window = new Window
                {
                    Title = "Tech 3D Viewport",
                    Width = 1200,
                    Height = 800,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Content = viewport
                };
                window.Show();
                RhinoApp.WriteLine("Tech Viewport opened successfully.");
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("Error opening Tech Viewport: " + ex.Message);
                return Result.Failure;
            }
            return Result.Success;
        }
    }
}
