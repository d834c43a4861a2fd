/*
 * Drives the plug-in the way the Rhino host stand-in does: a document made from model JSON, the
 * plug-in loaded (its commands created, OnLoad called), command lines run, and what the commands
 * printed captured.
 */
using Rhino;
using RhinoHost;

namespace DorroNex.Tests
{
    internal static class HostSession
    {
        /// <summary>Makes the active document from the model and loads the plug-in into it.</summary>
        public static RhinoDoc Open(string modelJson = null)
        {
            RhinoDoc doc = Host.CreateDocument(modelJson);
            Capture(() => Host.LoadPlugIn(typeof(DorroNexPlugin).Assembly.Location));
            return doc;
        }

        /// <summary>Runs the lines as the host does (a command's prompt reads the next line).</summary>
        public static string Run(string lines) => Capture(() => Host.RunLines(new StringReader(lines)));

        /// <summary>What the action writes to the console.</summary>
        public static string Capture(Action action)
        {
            TextWriter previous = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return output.ToString();
        }
    }
}
