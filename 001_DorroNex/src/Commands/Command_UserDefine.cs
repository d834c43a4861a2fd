/*
 * Opens the View_UserDefine window always on top and non-modally, so the command returns at once.
 */
using Rhino;
using Rhino.Commands;

namespace DorroNex.Commands
{
    public class Command_UserDefine : Command
    {
        public override string EnglishName => "ixviren_define";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Views.View_UserDefine ud = new Views.View_UserDefine();
            ud.Topmost = true;
            ud.Show();
            return Result.Success;
        }
    }
}
