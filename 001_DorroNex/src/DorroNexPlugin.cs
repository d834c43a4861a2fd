/*
 * Records a successful sign-in for the current user, switches the active document to metres and
 * registers the settings panel when Rhino loads the plug-in. The constructor publishes each new
 * instance through the static Instance property, which other code uses to reach the plug-in.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;
using Tgk.Core.Extensions;
using DorroNex.Views;
using DorroNex.Commands;
namespace DorroNex
{
    public class DorroNexPlugin : PlugIn
    {
        /// <summary>
        /// 运行状态标志
        /// 0=初始化运行，此时无法调用后端服务
        /// 1=生产环境运行，此时可以正常使用插件
        /// 2=开发环境
        /// </summary>
        public int RunStatus { get; set; } = 1;

        public DorroNexPlugin()
        {
            Instance = this;
            
        }

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            Tgk.Http.LoginLogger logger = new Tgk.Http.LoginLogger();
            logger.LogLoginAsync(UserExtensions.GetCurrentUserNameOnly(), "Rhino", "success", false, "ixvirenlbt", "");

            // 设置Rhino模型单位为米，确保所有UI输入都是米为单位
            RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Meters;

            Panels.RegisterPanel(this, typeof(SampleCsWpfPanelHost), "IxvirenLBT", null);
            
            // Loading always reports success, because no path in OnLoad returns a failure code.
            return LoadReturnCode.Success;
        }


        public static DorroNexPlugin Instance { get; private set; } = new DorroNexPlugin();

    }
}
