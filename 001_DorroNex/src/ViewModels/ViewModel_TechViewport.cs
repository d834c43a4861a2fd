/*
 * Backs a technical viewport panel. The constructor first shows a placeholder, swaps in a hosted
 * Rhino viewport control when Rhino has a UI and an active document, starts a one-second clock and
 * reads the document's object count. The display-mode, grid, axes and background properties push
 * their value to Rhino by running scripted commands, but only when the value actually changes. The
 * relay commands run zoom and view scripts the same way. Every action reports its outcome through
 * ViewportStatus, and exceptions are caught, shown there and written to the Rhino command line
 * instead of being thrown.
 */
using System;
using System.Windows.Media;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RhinoWindows;
using RhinoWindows.Controls;
using Rhino;
using Rhino.Display;
using Rhino.UI;

namespace DorroNex.ViewModels
{
    public partial class ViewModel_TechViewport : ObservableObject
    {
        private RhinoViewport _rhinoViewport;
        private WpfElementHost _elementHost;
        private string _currentTime;
        private object _viewportContent;

        /// <summary>
        /// Field initialisers bypass the setters, so these starting values are never sent to Rhino.
        /// The first script for a mode, grid, axes or background runs only when that property is
        /// later set to a different value.
        /// </summary>
        private string _viewportStatus = "READY";
        private int _objectCount = 0;
        private bool _isWireframe = false;
        private bool _isShaded = true;
        private bool _isRendered = false;
        private bool _showGrid = true;
        private bool _showAxes = true;
        private string _backgroundMode = "SOLID";

        public object ViewportContent
        {
            get => _viewportContent;
            set => SetProperty(ref _viewportContent, value);
        }

        public string ViewportStatus
        {
            get => _viewportStatus;
            set => SetProperty(ref _viewportStatus, value);
        }

        public int ObjectCount
        {
            get => _objectCount;
            set => SetProperty(ref _objectCount, value);
        }

        public string CurrentTime
        {
            get => _currentTime;
            set => SetProperty(ref _currentTime, value);
        }

        /// <summary>
        /// The three mode flags are independent and may all be true at once.
        /// UpdateViewportDisplayMode decides which one wins, so setting one flag does not clear the
        /// others.
        /// </summary>
        public bool IsWireframe
        {
            get => _isWireframe;
            set
            {
                // SetProperty returns false when the value is unchanged, so binding the same value
                // again runs no script and leaves ViewportStatus alone.
                if (SetProperty(ref _isWireframe, value))
                {
                    UpdateViewportDisplayMode();
                }
            }
        }

        public bool IsShaded
        {
            get => _isShaded;
            set
            {
                if (SetProperty(ref _isShaded, value))
                {
                    UpdateViewportDisplayMode();
                }
            }
        }

        public bool IsRendered
        {
            get => _isRendered;
            set
            {
                if (SetProperty(ref _isRendered, value))
                {
                    UpdateViewportDisplayMode();
                }
            }
        }

        /// <summary>
        /// A change to either flag reruns both the grid script and the axes script, because
        /// UpdateViewportOptions always sends the current state of both.
        /// </summary>
        public bool ShowGrid
        {
            get => _showGrid;
            set
            {
                if (SetProperty(ref _showGrid, value))
                {
                    UpdateViewportOptions();
                }
            }
        }

        public bool ShowAxes
        {
            get => _showAxes;
            set
            {
                if (SetProperty(ref _showAxes, value))
                {
                    UpdateViewportOptions();
                }
            }
        }

        public string BackgroundMode
        {
            get => _backgroundMode;
            set
            {
                if (SetProperty(ref _backgroundMode, value))
                {
                    UpdateViewportBackground();
                }
            }
        }

        /// <summary>
        /// InitializeViewport runs first, so ViewportContent holds a placeholder or a viewport host
        /// before the constructor returns. The clock's ticks are delivered on the dispatcher of the
        /// constructing thread. With no active document, ObjectCount stays at 0.
        /// </summary>
        public ViewModel_TechViewport()
        {
            InitializeViewport();
            UpdateCurrentTime();
            UpdateObjectCount();
        }

        /// <summary>
        /// [RelayCommand] generates a ZoomAllCommand property. In the script, the leading ! cancels
        /// any running Rhino command, _ selects the English command name and - runs the scripted
        /// form without dialogs. Passing false to RunScript keeps the script from echoing.
        /// </summary>
        [RelayCommand]
        private void ZoomAll()
        {
            try
            {
                string script = "!_-Zoom _All _Enter";
                // RunScript's return value is not checked, so the status reports completion
                // whenever no exception is thrown, even if Rhino rejected the command.
                RhinoApp.RunScript(script, false);
                ViewportStatus = "ZOOM ALL COMPLETE";
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error zooming all: " + ex.Message);
            }
        }

        [RelayCommand]
        private void ResetViewport()
        {
            try
            {
                // Runs the same Zoom All script as ZoomAll; only the status text differs.
                string script = "!_-Zoom _All _Enter";
                RhinoApp.RunScript(script, false);
                ViewportStatus = "RESET COMPLETE";
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error resetting viewport: " + ex.Message);
            }
        }

        [RelayCommand]
        private void FitViewport()
        {
            try
            {
                string script = "!_-Zoom _Extents _Enter";
                RhinoApp.RunScript(script, false);
                ViewportStatus = "FIT COMPLETE";
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error fitting viewport: " + ex.Message);
            }
        }

        [RelayCommand]
        private void ShadeViewport()
        {
            try
            {
                // This script does not change IsShaded or the other mode flags.
                string script = "!_-ShadeCurrentView _Enter";
                RhinoApp.RunScript(script, false);
                ViewportStatus = "SHADE MODE TOGGLED";
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error toggling shade mode: " + ex.Message);
            }
        }

        [RelayCommand]
        private void SetView(string viewName)
        {
            try
            {
                // viewName is inserted unchanged after an underscore, so a command parameter of
                // Top produces !_-SetView _Top _Enter.
                string script = $"!_-SetView _{viewName} _Enter";
                RhinoApp.RunScript(script, false);
                ViewportStatus = $"VIEW SET TO {viewName.ToUpper()}";
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error setting view: " + ex.Message);
            }
        }

        [RelayCommand]
        private void ExportView()
        {
            try
            {
                if (_rhinoViewport != null)
                {
                    // Rhino asks where to save the image.
                    RhinoApp.RunScript("!_ViewCaptureToFile", false);
                    ViewportStatus = "EXPORT COMPLETE";
                }
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error exporting view: " + ex.Message);
            }
        }

        [RelayCommand]
        private void CaptureView()
        {
            try
            {
                if (_rhinoViewport != null)
                {
                    RhinoApp.RunScript("!_-ViewCaptureToClipboard _Enter", false);
                    ViewportStatus = "CAPTURE COMPLETE";
                }
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error capturing view: " + ex.Message);
            }
        }

        /// <summary>
        /// The outer try only guards building the first placeholder and the headless check, because
        /// InitializeRhinoViewport catches its own exceptions.
        /// </summary>
        private void InitializeViewport()
        {
            try
            {
                // 创建一个占位符边框
                var placeholder = new System.Windows.Controls.Border
                {
                    Background = new SolidColorBrush(Color.FromRgb(2, 21, 52)),
                    Child = new System.Windows.Controls.TextBlock
                    {
                        Text = "Rhino Viewport\n\n正在初始化...",
                        Foreground = new SolidColorBrush(Color.FromRgb(176, 196, 222)),
                        FontFamily = new FontFamily("Consolas"),
                        FontSize = 14,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        TextAlignment = System.Windows.TextAlignment.Center
                    }
                };
                ViewportContent = placeholder;
                ViewportStatus = "VIEWPORT INITIALIZING";
                
                // 尝试初始化真实的Rhino视口
                if (!RhinoApp.IsRunningHeadless)
                {
                    InitializeRhinoViewport();
                }
                else
                {
                    ViewportStatus = "HEADLESS MODE - VIEWPORT NOT AVAILABLE";
                }
            }
            catch (Exception ex)
            {
                ViewportStatus = $"INITIALIZATION ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error initializing viewport: " + ex.Message);
            }
        }

        private void InitializeRhinoViewport()
        {
            try
            {
                // 获取当前活动的Rhino文档
                var activeDoc = RhinoDoc.ActiveDoc;
                // Without an active document, no viewport host is created and an error placeholder
                // replaces the initialising one. This check runs only once, from the constructor,
                // so opening a document later does not retry it.
                if (activeDoc != null)
                {
                    // 获取Forms集成主机
                    var formsHost = new System.Windows.Forms.Integration.WindowsFormsHost();
                    
                    // 创建一个简单的视口控件来显示Rhino内容
                    var viewportControl = new RhinoWindows.Forms.Controls.ViewportControl();
                    viewportControl.Size = new System.Drawing.Size(800, 600);
                    _rhinoViewport = viewportControl.Viewport;
                    
                    formsHost.Child = viewportControl;
                    
                    ViewportContent = formsHost;
                    ViewportStatus = "RHINO VIEWPORT INITIALIZED";
                    
                    // 等待Rhino完全加载
                    RhinoApp.Wait();
                    // The object count is read after RhinoApp.Wait lets Rhino process pending
                    // messages; the constructor then reads it once more.
                    UpdateObjectCount();
                }
                else
                {
                    var placeholder = new System.Windows.Controls.Border
                    {
                        Background = new SolidColorBrush(Color.FromRgb(42, 21, 52)),
                        Child = new System.Windows.Controls.TextBlock
                        {
                            Text = "Rhino Viewport\n\n没有活动的Rhino文档\n请先打开或创建一个Rhino文档",
                            Foreground = new SolidColorBrush(Color.FromRgb(255, 100, 100)),
                            FontFamily = new FontFamily("Consolas"),
                            FontSize = 14,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                            VerticalAlignment = System.Windows.VerticalAlignment.Center,
                            TextAlignment = System.Windows.TextAlignment.Center
                        }
                    };
                    ViewportContent = placeholder;
                    ViewportStatus = "NO ACTIVE RHINO DOCUMENT";
                }
            }
            catch (Exception ex)
            {
                // 如果获取Rhino实例失败，保持占位符显示
                var placeholder = new System.Windows.Controls.Border
                {
                    Background = new SolidColorBrush(Color.FromRgb(42, 21, 52)),
                    Child = new System.Windows.Controls.TextBlock
                    {
                        Text = $"Rhino Viewport\n\n初始化失败: {ex.Message}\n\n请检查Rhino是否正确安装",
                        Foreground = new SolidColorBrush(Color.FromRgb(255, 100, 100)),
                        FontFamily = new FontFamily("Consolas"),
                        FontSize = 14,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        TextAlignment = System.Windows.TextAlignment.Center
                    }
                };
                // Any failure in this method, including during control creation, ends here, and
                // the exception message appears in both the placeholder text and the status.
                ViewportContent = placeholder;
                ViewportStatus = $"RHINO VIEWPORT ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error initializing Rhino viewport: " + ex.Message);
            }
        }

        /// <summary>
        /// Picks one mode in a fixed order: Wireframe, then Rendered, then Shaded. For example,
        /// with IsShaded and IsWireframe both true the viewport goes to Wireframe, and clearing
        /// IsWireframe then falls back to Shaded. With all three false, no script runs and the
        /// status is unchanged.
        /// </summary>
        private void UpdateViewportDisplayMode()
        {
            try
            {
                string script = "";
                if (IsWireframe)
                {
                    script = "!_-DisplayMode _Wireframe _Enter";
                }
                else if (IsRendered)
                {
                    script = "!_-DisplayMode _Rendered _Enter";
                }
                else if (IsShaded)
                {
                    script = "!_-DisplayMode _Shaded _Enter";
                }
                
                if (!string.IsNullOrEmpty(script))
                {
                    RhinoApp.RunScript(script, false);
                    ViewportStatus = "DISPLAY MODE UPDATED";
                }
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error updating display mode: " + ex.Message);
            }
        }

        private void UpdateViewportOptions()
        {
            try
            {
                // 更新网格显示
                string gridScript = ShowGrid ? "!_-Grid _Show _Enter" : "!_-Grid _Hide _Enter";
                // Grid and axes are set by two separate scripts, so if the grid script throws, the
                // axes script is skipped.
                RhinoApp.RunScript(gridScript, false);
                
                // 更新坐标系显示
                string axesScript = ShowAxes ? "!_-WorldAxesIcon _Show _Enter" : "!_-WorldAxesIcon _Hide _Enter";
                RhinoApp.RunScript(axesScript, false);
                
                ViewportStatus = "VIEWPORT OPTIONS UPDATED";
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error updating viewport options: " + ex.Message);
            }
        }

        private void UpdateViewportBackground()
        {
            try
            {
                // 更新背景颜色
                string script = "";
                // Only the exact upper-case strings SOLID, GRADIENT and IMAGE match. Any other
                // value, including null or different casing, runs nothing and leaves the status as
                // it was.
                switch (BackgroundMode)
                {
                    case "SOLID":
                        script = "!_-Options _Appearance _Colors _Background _Solid _0,10,25 _Enter _Enter";
                        break;
                    case "GRADIENT":
                        script = "!_-Options _Appearance _Colors _Background _Gradient _0,10,25 _0,36,99 _Enter _Enter";
                        break;
                    case "IMAGE":
                        script = "!_-Options _Appearance _Colors _Background _Image _Enter";
                        break;
                }
                
                if (!string.IsNullOrEmpty(script))
                {
                    RhinoApp.RunScript(script, false);
                    ViewportStatus = "BACKGROUND UPDATED";
                }
            }
            catch (Exception ex)
            {
                ViewportStatus = $"ERROR: {ex.Message}";
                RhinoApp.WriteLine("Error updating background: " + ex.Message);
            }
        }
        
        private void UpdateCurrentTime()
        {
            CurrentTime = DateTime.Now.ToString("HH:mm:ss");
            // The timer is a local that is never stopped, so it ticks for as long as its
            // dispatcher runs. The dispatcher keeps a running timer referenced, and the Tick
            // handler in turn keeps this view model alive.
            var timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += (sender, e) => CurrentTime = DateTime.Now.ToString("HH:mm:ss");
            timer.Start();
        }
        
        private void UpdateObjectCount()
        {
            try
            {
                var activeDoc = RhinoDoc.ActiveDoc;
                if (activeDoc != null)
                {
                    // The count is read once per call, and nothing in this class refreshes it when
                    // objects are added or deleted later. With no active document, the previous
                    // value is kept.
                    ObjectCount = activeDoc.Objects.Count;
                }
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("Error updating object count: " + ex.Message);
            }
        }
    }
}
