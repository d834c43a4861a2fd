/*
 * Stand-in for RhinoCommon's Rhino.Commands.Command, Result and RunMode. Creating a command
 * registers it under its English name (a later command of the same name replaces the earlier
 * one); RhinoApp.RunScript finds commands there.
 */
using System;
using System.Collections.Generic;

namespace Rhino.Commands
{
    public abstract class Command
    {
        internal static readonly Dictionary<string, Command> Registered = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

        protected Command()
        {
            Registered[EnglishName] = this;
        }

        public abstract string EnglishName { get; }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        internal Result Run(RhinoDoc doc, RunMode mode) => RunCommand(doc, mode);
    }

    public enum Result
    {
        Success = 0,
        Cancel = 1,
        Nothing = 2,
        Failure = 3,
        UnknownCommand = 4,
    }

    public enum RunMode
    {
        Interactive = 0,
        Scripted = 1,
    }
}
