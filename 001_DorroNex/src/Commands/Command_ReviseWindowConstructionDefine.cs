/*
 * Opens the window for revising window construction definitions, always on top and non-modal, so
 * the command returns at once and the window stays open.
 */
using Rhino;
using Rhino.Commands;

namespace DorroNex.Commands
{
    public class Command_ReviseWindowConstructionDefine : Command
    {
        public Command_ReviseWindowConstructionDefine()
        {
            Instance = this;
        }

        public static Command_ReviseWindowConstructionDefine Instance { get; private set; }

        public override string EnglishName => "ixviren_revise_windowconstruction_define";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Each run creates its own window instance.
            Views.View_ReviseWindowConstructionDefine cd = new Views.View_ReviseWindowConstructionDefine();
            cd.Topmost = true;
            cd.Show();
            return Result.Success;
        }
    }
}
