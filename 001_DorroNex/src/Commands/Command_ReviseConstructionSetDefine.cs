/*
 * Opens the window for revising construction set definitions, always on top and non-modal, so the
 * command finishes while the window remains open.
 */
using Rhino;
using Rhino.Commands;

namespace DorroNex.Commands
{
    public class Command_ReviseConstructionSetDefine : Command
    {
        public Command_ReviseConstructionSetDefine()
        {
            Instance = this;
        }

        public static Command_ReviseConstructionSetDefine Instance { get; private set; }

        public override string EnglishName => "ixviren_revise_constructionset_define";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Every run constructs a separate window instance.
            Views.View_ReviseConstructionSetDefine cd = new Views.View_ReviseConstructionSetDefine();
            cd.Topmost = true;
            cd.Show();
            return Result.Success;
        }
    }
}
