/*
 * Runs the controls of a WPF panel inside Rhino. Its buttons and menu items run Rhino commands by
 * name, edit fields on a per-document settings view model, open child windows, or start links and
 * the update flow. The constructor creates the view model from a document serial number, and the
 * ViewModel property reads it back. Every handler that touches settings therefore needs
 * DataContext to still hold that type. An analysis run passes three gates in order: sign-in or
 * trial state, a confirmation dialog, then a per-recipe trial check combined with a commercial
 * check. The update check runs asynchronously and catches its own failures.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Reflection;

using Rhino;
using Rhino.UI;
using Eto.Forms;

using DorroNex.ViewModels;
using DorroNex.Function;
using DorroNex.Models.Recipe;

using Tgk.Core.Extensions;
using Tgk.Http;
using Tgk.Http.Update;
using Rhino.PlugIns;

namespace DorroNex.Views
{
    /// <summary>
    /// GeneralSetting.xaml 的交互逻辑
    /// </summary>
    public partial class GeneralSetting : UserControl
    {
        /// <summary>
        /// Holds the most recently opened Radiance parameter window. Each click on the parameter
        /// button replaces it with a new window; the old one is not reused.
        /// </summary>
        private View_RadianceParamters? paramView;
        /// <summary>
        /// Casts on each access, so it yields null whenever DataContext holds anything other than a
        /// ViewModel_GeneralSetting. The handlers below rely on the constructor having set it.
        /// </summary>
        private ViewModel_GeneralSetting? ViewModel => DataContext as ViewModel_GeneralSetting;
        // 添加字段来存储版本号
        public string Version { get; set; } = DorroNexPlugin.Instance.Version;

        /// <summary>
        /// The serial number ties the settings view model to one Rhino document.
        /// InitializeComponent builds the XAML tree first, then DataContext is assigned so its
        /// bindings pick up the new view model.
        /// </summary>
        public GeneralSetting(uint documentSerialNumber)
        {
            InitializeComponent();
            DataContext = new ViewModel_GeneralSetting(documentSerialNumber);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // NewValue arrives boxed as object and holds the new IsVisible value, which is true
            // when the panel becomes visible. Either way, only a command-line message is written.
            if ((bool)e.NewValue)
            {
                Rhino.RhinoApp.WriteLine("IxvirenLBT now visible");
            }
            else
            {
                Rhino.RhinoApp.WriteLine("IxvirenLBT now hidden");

            }
        }



        #region 建模
        //初始化
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each modelling button runs a Rhino command by its script name. Passing true echoes
            // the command to the command line, and the command's own prompts take over from there.
            Rhino.RhinoApp.RunScript("_ixviren_define", true);
        }

        //Button_Click_AddLayers
        private void Button_Click_AddLayers(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_addlayers", true);
        }

        //属性着色
        private void Button_Click_AttriColors(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_display_color", true);
        }

        //属性查看
        private void Button_Click_AttriText(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_showAttributes", true);
        }

        //颜色编辑
        private void Button_Click_Recolors(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_recolor", true);
        }
        #endregion

        #region 选择文件
        /// <summary>
        /// The four file pickers delegate entirely to the view model, and nothing here inspects
        /// what they select.
        /// </summary>
        private void Button_Click_SelWorkingDir(object sender, RoutedEventArgs e)
        {
            ViewModel.SelDir();
        }
        private void Button_Click_SelEPW(object sender, RoutedEventArgs e)
        {
            ViewModel.SelEpw();
        }
        private void Button_Click_SelDDY(object sender, RoutedEventArgs e)
        {
            ViewModel.Selddy();
        }
        private void Button_Click_SelSTAT(object sender, RoutedEventArgs e)
        {
            ViewModel.Selstat();
        }
        #endregion

        //确定
        private void Button_Click_Confirm(object sender, RoutedEventArgs e)
        {
            // A null or empty working directory stops here with a message, and nothing is written.
            // Otherwise a missing directory is created along with any missing parent folders. The
            // settings are then serialized to a fixed file name inside it, so each working
            // directory holds one settings file.
            if (string.IsNullOrEmpty(ViewModel.WorkingDir))
            {
                RhinoApp.WriteLine("设置失败，工作路径有误");
            }
            else
            {
                if (!Directory.Exists(ViewModel.WorkingDir))
                {
                    Directory.CreateDirectory(ViewModel.WorkingDir);
                }



                string directoryPath = Path.Combine(ViewModel.WorkingDir, "tgklbtpro.json");
                ViewModel.Serialize(directoryPath);
                RhinoApp.WriteLine("设置成功");
            }

        }

        //结果导入
        private void Button_Click_LoadResult(object sender, RoutedEventArgs e)
        {
            // This is Eto's dialog, not a WPF one, shown against Rhino's main Eto window. The
            // start folder is set only when the working directory is non-empty. new Uri needs that
            // path to be absolute, such as C:\work, because it rejects relative strings.
            OpenFileDialog dialog = new();
            if (!string.IsNullOrEmpty(ViewModel.WorkingDir))
            {
                dialog.Directory = new Uri(ViewModel.WorkingDir);
            }

            // Loading and the completion message happen only when the user confirms with OK.
            // Cancelling calls nothing on the view model.
            if (dialog.ShowDialog(RhinoEtoApp.MainWindow) == DialogResult.Ok)
            {
                ViewModel.LoadFromJson(dialog.FileName);
                Eto.Forms.MessageBox.Show("加载完成！", "提示", Eto.Forms.MessageBoxType.Information);
            }
        }


        #region 环境属性设置

        /// <summary>
        /// 修改材质物理属性 MenuItem_Click_ModifierEntity
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_ModifierEntity(object sender, RoutedEventArgs e)
        {
            // 创建弹窗
            System.Windows.Window childWindow = new System.Windows.Window
            {
                Title = "修改材质 Modify Material",
                Width = 950,
                Height = 700,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = System.Windows.Window.GetWindow(this),
                ResizeMode = ResizeMode.CanResize

            };

            // 创建视图实例
            View_ModifierEntity view_ModifierEntity = new View_ModifierEntity();
            // 将 View_ModifierEntity 作为子窗口内容
            childWindow.Content = view_ModifierEntity;

            // 显示子窗口
            childWindow.Show();

        }
        #endregion

        #region 环境设置
        /// <summary>
        /// The unit change is done by the Rhino command. The confirmation line is printed once
        /// RunScript returns, whatever that command did.
        /// </summary>
        private void Button_Click_SetUnitToMeter(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_setunits", true);
            RhinoApp.WriteLine("模型长度单位设置为：米");
        }
        #endregion


        #region 【单窗被动房采光】区域
        private void Button_Click_winwallRatGenWindow(object sender, RoutedEventArgs e)
        {
            // Window generation is also a Rhino command, run by name with echo on.
            Rhino.RhinoApp.RunScript("_ixviren_genWindow", true);
        }
        #endregion
        /// <summary>
        /// 默认设置2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            // Resets the analysis period to the whole year, from 1 January hour 0 through 31
            // December hour 23.
            ViewModel.StartMon = 1;
            ViewModel.EndMon = 12;
            ViewModel.StartDay = 1;
            ViewModel.EndDay = 31;
            ViewModel.StartHour = 0;
            ViewModel.EndHour = 23;

        }

        private void Button_Click_RunAnalyze(object sender, RoutedEventArgs e)
        {
            // Analysis goes on only for a signed-in or trial user. Anyone else gets a prompt, and
            // nothing else happens.
            if (!ViewModel.IsLogined && !ViewModel.IsTrial)
            {
                RhinoApp.WriteLine("请登录账号 或 进入试用版");
            }
            else
            {
                // The dialog gets the same view model instance whose SelectRecipe is read after
                // the dialog closes.
                var con = new AnalysisConfigDialog(ViewModel);
                LoginLogger logger = new LoginLogger();
                // Records a usage entry with the current user name and the active document's path.
                // This happens each time this point is reached, whether or not the dialog is then
                // confirmed.
                logger.LogLoginAsync(UserExtensions.GetCurrentUserNameOnly(), "rhino", "success", false, "ixvirenlbt", RhinoDoc.ActiveDoc.Path);
                // ShowDialog returns bool?, so only an explicit true continues; false and null
                // both end the handler.
                if (con.ShowDialog() == true)
                {
                    // isPermit starts false, so any recipe type not named in the switch is treated
                    // like the blocked ones. Eight types take the trial flag as their permission;
                    // every other listed type sets false, which leaves commercial status as the
                    // only way through. Example: a trial user choosing WindRose gets true. A
                    // signed-in, non-trial user choosing WindRose gets false and runs only if
                    // IsCommercial returns true.
                    bool isPermit = false;
                    switch (ViewModel.SelectRecipe.Type)
                    {
                        case Model_RecipeBase.RecipeType.WinRatGenWindow:
                        case Model_RecipeBase.RecipeType.ResultAreaQuery:
                        case Model_RecipeBase.RecipeType.WeatherData:
                        case Model_RecipeBase.RecipeType.WindRose:
                        case Model_RecipeBase.RecipeType.SunlightAnalysis:
                            isPermit = ViewModel.IsTrial;
                            break;
                        case Model_RecipeBase.RecipeType.SunlightAnalysis2:
                            // This transfer to Rhino happens while permission is still being
                            // decided, so it runs even when the analysis is refused afterwards.
                            ViewModel.DominMaxMinToRhino();
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.SolarEnvelope:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.DaylightFactor:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.PointInTimeIlluminance:
                            isPermit = ViewModel.IsTrial;
                            break;
                        case Model_RecipeBase.RecipeType.PointInTimeGlare:
                            isPermit = ViewModel.IsTrial;
                            break;
                        case Model_RecipeBase.RecipeType.DaylightAutonomy:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.GlareAutonomy:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.BeneficialShadingAnalysis:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.IndoorWindEnvironment:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.OutdoorWindEnvironment:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.RadiationAnalysis:
                            // As with SunlightAnalysis2, GroundRefToRhino runs before the gate;
                            // this type is then allowed for trial users.
                            ViewModel.GroundRefToRhino();
                            isPermit = ViewModel.IsTrial;
                            break;
                        case Model_RecipeBase.RecipeType.LoadCalculation:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.PMVThermalComfort:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.PMVThermalComfort2:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.AdaptiveThermalComfort:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.UTCIThermalComfortHM:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.PETThermalComfortHM:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.UTCIThermalComfortSD:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.HeatIslandEffect:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.Photovoltaics:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.EUI:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.UTCIHeatMap:
                            isPermit = false;
                            break;
                        case Model_RecipeBase.RecipeType.SunReflection:
                            isPermit = false;
                            break;
                    }
                    // Either flag lets the run through. A recipe that fails its own validation
                    // prints WhyIsNotValid instead of running.
                    if (isPermit || ValideHelper.IsCommercial())
                    {
                        if (!ViewModel.SelectRecipe.IsValide())
                        {
                            RhinoApp.WriteLine(ViewModel.SelectRecipe.WhyIsNotValid);
                        }
                        else
                        {
                            // The plugin-wide RunStatus instance is handed to the recipe, so every
                            // run started from here receives the same object.
                            ViewModel.SelectRecipe.RunAnalyze(DorroNexPlugin.Instance.RunStatus);
                        }
                    }
                    else
                    {
                        // Reached when the type is not permitted for this user and IsCommercial
                        // returns false. The message includes the recipe type's enum name.
                        RhinoApp.WriteLine($"试用版不支持的求解器：{ViewModel.SelectRecipe.Type}");
                    }
                }
            }
        }

        /// <summary>
        /// 春分时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_chunfen(object sender, RoutedEventArgs e)
        {
            // Start and end share the same month, day and hour, so the period shrinks to a single
            // hour: 21 March at hour 9.
            ViewModel.StartMon = 3;
            ViewModel.EndMon = 3;
            ViewModel.StartDay = 21;
            ViewModel.EndDay = 21;
            ViewModel.StartHour = 9;
            ViewModel.EndHour = 9;
        }
        /// <summary>
        /// 秋分时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Qiufen(object sender, RoutedEventArgs e)
        {
            // Same single-hour form as the previous preset: 23 September, hour 15 to hour 15.
            ViewModel.StartMon = 9;
            ViewModel.EndMon = 9;
            ViewModel.StartDay = 23;
            ViewModel.EndDay = 23;
            ViewModel.StartHour = 15;
            ViewModel.EndHour = 15;
        }
        /// <summary>
        /// 冬至H
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Dongzhi(object sender, RoutedEventArgs e)
        {
            // Unlike the two single-hour presets, this one spans the full day, hours 0 through 23
            // on 20 December.
            ViewModel.StartMon = 12;
            ViewModel.EndMon = 12;
            ViewModel.StartDay = 20;
            ViewModel.EndDay = 20;
            ViewModel.StartHour = 0;
            ViewModel.EndHour = 23;
        }
        /// <summary>
        /// 大寒
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Dahan(object sender, RoutedEventArgs e)
        {
            // Full-day window on 20 January, hours 0 through 23, built the same way as the
            // preceding preset.
            ViewModel.StartMon = 1;
            ViewModel.EndMon = 1;
            ViewModel.StartDay = 20;
            ViewModel.EndDay = 20;
            ViewModel.StartHour = 0;
            ViewModel.EndHour = 23;
        }

        /// <summary>
        /// 模拟计算参数设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Param_GroudRef(object sender, RoutedEventArgs e)
        {
            // The window is shown non-modally and kept on top, so this panel stays usable while it
            // is open. It is given this panel's view model instance.
            paramView = new View_RadianceParamters(ViewModel)
            {
                Topmost = true
            };
            paramView.Show();
        }

        /// <summary>
        /// 建筑结构分层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Each construction menu item runs a Rhino command by name with echo enabled. The
            // command does the work, and its prompts appear in Rhino.
            Rhino.RhinoApp.RunScript("_ixviren_construction_define", true);
        }
        /// <summary>
        /// 修正不透明构造分层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_ReviseOpaqueCons(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_revise_construction_define", true);
        }

        /// <summary>
        /// 修正窗构造分层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_ReviseWindowsCons(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_revise_windowconstruction_define", true);
        }

        /// <summary>
        /// 修正构造集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_ReviseConsSet(object sender, RoutedEventArgs e)
        {
            Rhino.RhinoApp.RunScript("_ixviren_revise_constructionset_define", true);
        }

        /// <summary>
        /// 在线手册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_Mannual(object sender, RoutedEventArgs e)
        {
            // UseShellExecute must be true for a web address. Process.Start then hands it to the
            // operating system, which opens the default browser instead of trying to run it as an
            // executable.
            Process.Start(new ProcessStartInfo { FileName = "http://www.plugin-docs.example/lbt", UseShellExecute = true });

        }

        /// <summary>
        /// 关于我们
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_About(object sender, RoutedEventArgs e)
        {
            // Opens its link the same way as the manual item.
            Process.Start(new ProcessStartInfo { FileName = "http://www.plugin-docs.example/about/", UseShellExecute = true });

        }


        private void MenuItem_Click_SliptSolid(object sender, RoutedEventArgs e)
        {
            // Splitting is done by a Rhino command run by name.
            Rhino.RhinoApp.RunScript("_ixviren_splitbyfloors", true);
        }

        /// <summary>
        /// async void fits the WPF event-handler signature. Each await resumes on the UI thread, so
        /// the message boxes after it are shown from there.
        /// </summary>
        private async void MenuItem_Click_CheckUpdateAsync(object sender, RoutedEventArgs e)
        {
            // A failed check, download or start (offline, a server error, a malformed version)
            // is reported here, because an exception escaping an async void handler can end Rhino.
            try
            {
                var updateChecker = new UpdateChecker(null);
                var updateDownloader = new UpdateDownloader();
                var updateInstaller = new UpdateInstaller();

                var updateInfo = await updateChecker.GetUpdateInfoAsync();

                // System.Version compares each component as an integer, so 1.2.10 counts as newer
                // than 1.2.9, unlike an ordinal string comparison.
                var latestVersion = new Version(updateInfo.version);
                var currentVersion = new Version(DorroNexPlugin.Instance.Version);

                // Equal or older remote versions take the else branch, which only prints the
                // current version.
                if (latestVersion > currentVersion)
                {
                    string message = $"发现新版本 {updateInfo.version}，更新内容：{updateInfo.changelog}\n是否立即更新？";
                    var result = Eto.Forms.MessageBox.Show(message, "发现新版本", Eto.Forms.MessageBoxButtons.YesNo, Eto.Forms.MessageBoxType.Information);
                    if (result == Eto.Forms.DialogResult.Yes)
                    {
                        // The archive goes to a fixed name in the user's temp folder, so every
                        // check uses the same path.
                        string downloadPath = Path.Combine(Path.GetTempPath(), "update.zip");
                        if (await updateDownloader.DownloadUpdateAsync(updateInfo.downloadUrl, downloadPath))
                        {
                            string subdir = "ixvirentemp";
                            // The installer gets the archive, the folder holding this plugin's
                            // assembly, and a fixed subfolder name. The success message tells the
                            // user the files still have to be copied over after Rhino closes.
                            if (updateInstaller.InstallUpdate(downloadPath, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), subdir))
                            {
                                Eto.Forms.MessageBox.Show("更新已准备就绪，请关闭Rhino后覆盖文件以完成更新。", Eto.Forms.MessageBoxType.Information);
                                // A helper program from the plugin folder is started first, and
                                // then Rhino is asked to exit.
                                Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "FenteNo.exe"));
                                RhinoApp.Exit();
                            }
                            else
                            {
                                Eto.Forms.MessageBox.Show("安装更新失败。", Eto.Forms.MessageBoxType.Information);
                            }
                            // 清理下载的更新文件
                            File.Delete(downloadPath);
                        }
                        else
                        {
                            Eto.Forms.MessageBox.Show("下载更新失败。", Eto.Forms.MessageBoxType.Information);
                        }

                    }
                }
                else
                {
                    // Reads the Version property set when this control was built.
                    RhinoApp.WriteLine("当前版本" + this.Version + "为最新版！");
                }
            }
            catch (Exception ex)
            {
                Eto.Forms.MessageBox.Show("检查更新失败：" + ex.Message, Eto.Forms.MessageBoxType.Error);
            }
        }

        private void MenuItem_Click_LogIn(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so this handler does not return until the login window closes.
            LoginRegistrationView loginRegistrationView = new LoginRegistrationView();
            loginRegistrationView.ShowDialog();
        }

        private void MenuItem_Click_DownEPW(object sender, RoutedEventArgs e)
        {
            // This and the next two link items wrap Process.Start in try/catch. A failure to open
            // the browser is reported on the command line and does not escape the handler.
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "https://epwmap.greensimhub.com.cn/",
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("无法打开链接: " + ex.Message);
            }
        }

        private void MenuItem_Click_GreenHub(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "https://greensimhub.com.cn/",
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("无法打开链接: " + ex.Message);
            }
        }

        private void MenuItem_Click_FurtureWeatherGen(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "https://future.greensimhub.com.cn/",
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("无法打开链接: " + ex.Message);
            }
        }

        private void MenuItem_Click_PurchseLicense(object sender, RoutedEventArgs e)
        {
            // Shows a fixed informational message only; nothing is opened or sent.
            Eto.Forms.MessageBox.Show("添加作者微信详询：000-0000-0000", Eto.Forms.MessageBoxType.Information);
        }
    }
}
