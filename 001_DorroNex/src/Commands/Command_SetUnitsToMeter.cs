/*
 * Switches the active document to metres and sets its absolute tolerance to 0.001 model units,
 * which is one millimetre once the unit is metres.
 */
using Rhino;
using Rhino.Commands;

namespace DorroNex.Commands
{
    public class Command_SetUnitsToMeter : Command
    {
        ///<summary>The only instance of this command.</summary>
        public static Command_SetUnitsToMeter Instance { get; private set; }

        ///<summary>
        /// Initializes a new instance of the Command_SetUnitsToMeter class.
        ///</summary>
        public Command_SetUnitsToMeter()
        {
            Instance = this;
        }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "ixviren_setunits";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // 设置单位为米
            doc.ModelUnitSystem = UnitSystem.Meters;

            // 设置绝对公差为 0.001
            doc.ModelAbsoluteTolerance = 0.001;

            // The command always reports success; nothing is prompted for or checked.
            return Result.Success;
        }
    }
}
