/*
 * Stand-in for RhinoCommon's Rhino.RhinoApp (the command line of the Rhino program) and
 * Rhino.UnitSystem. WriteLine prints to standard output. RunScript and RunMenuScript drop the
 * leading '!', '_', '-' and '\'' characters of a script, take its first word as the English name
 * of a command and run the command of that name that a plug-in created, on the active document;
 * the rest of the script (command options) is not read.
 */
using System;
using Rhino.Commands;

namespace Rhino
{
    public static class RhinoApp
    {
        /// <summary>The host stand-in plays a Rhino with a user interface.</summary>
        public static bool IsRunningHeadless => false;

        public static void WriteLine(string message) => Console.WriteLine(message);

        public static void WriteLine(string format, object arg0) => Console.WriteLine(string.Format(format, arg0));

        /// <returns>false when no command has the script's name.</returns>
        public static bool RunScript(string script, bool echo) => RunCommandLine(script) != Result.UnknownCommand;

        public static void RunMenuScript(string script) => RunCommandLine(script);

        /// <summary>Rhino lets pending window messages run here; there are none.</summary>
        public static void Wait() { }

        public static void Exit() => Environment.Exit(0);

        /// <summary>
        /// Runs the command a script names (scripted mode, active document). Example:
        /// "!_-Zoom _All _Enter" names Zoom. An unknown name is reported and gives UnknownCommand.
        /// </summary>
        internal static Result RunCommandLine(string script)
        {
            string name = (script ?? "").TrimStart('!', '_', '-', '\'', ' ', '\t').Split(' ', '\t')[0];
            if (!Command.Registered.TryGetValue(name, out Command command))
            {
                WriteLine($"Unknown command: {name}");
                return Result.UnknownCommand;
            }
            return command.Run(RhinoDoc.ActiveDoc, RunMode.Scripted);
        }
    }

    public enum UnitSystem
    {
        None = 0,
        Millimeters = 2,
        Meters = 4,
    }
}
