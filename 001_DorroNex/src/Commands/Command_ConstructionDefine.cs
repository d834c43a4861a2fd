/*
 * Opens the construction definition window always on top and non-modally, so the command returns
 * at once while the window stays open.
 */
using Rhino;
using Rhino.Commands;

namespace DorroNex.Commands
{
    public class Command_ConstructionDefine : Command
    {
        public Command_ConstructionDefine()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a reference in a static property.
            Instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static Command_ConstructionDefine Instance { get; private set; }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "ixviren_construction_define";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // A new window is built on every run, so running the command twice leaves two
            // independent windows.
            Views.View_ConstructionDefine cd = new Views.View_ConstructionDefine();
            cd.Topmost = true;
            cd.Show();
            return Result.Success;
        }
    }
}
