/*
 * Opens the window for revising construction definitions, always on top and non-modal, so the
 * command returns while the window stays open.
 */
using Rhino;
using Rhino.Commands;

namespace DorroNex.Commands
{
    public class Command_ReviseConstructionDefine : Command
    {
        public Command_ReviseConstructionDefine()
        {
            Instance = this;
        }

        public static Command_ReviseConstructionDefine Instance { get; private set; }

        public override string EnglishName => "ixviren_revise_construction_define";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // A fresh window is made on each run.
            Views.View_ReviseConstructionDefine cd = new Views.View_ReviseConstructionDefine();
            cd.Topmost = true;
            cd.Show();
            return Result.Success;
        }
    }
}
