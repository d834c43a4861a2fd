/*
 * Holds the plugin's general analysis settings as bindable properties and keeps them in two
 * stores: string entries in the active Rhino document and a JSON file named tgklbtpro.json. On
 * construction, LoadSettings first reads the document entries, then passes a JSON file to
 * LoadFromJson, then points any missing weather file at the plugin's Weather folder. Every
 * persisted property setter raises a change notification and calls AutoSaveAndUpdate. That call
 * writes the whole JSON file under WorkingDir and then rewrites every document entry through
 * SaveToRhino. The isLoadingFromRhino flag holds back that save while document values are being
 * applied, so document loading does not write a half-loaded state back.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Newtonsoft.Json;
using Rhino;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using DorroNex.Models;
using DorroNex.Models.Recipe;
using DorroNex.Views;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;


namespace DorroNex.ViewModels
{
    public partial class ViewModel_GeneralSetting : ViewModel
    {
        /// <summary>
        /// Read once from the plugin instance when the view model is created; it is not saved to
        /// either store.
        /// </summary>
        public string Version { get; set; } = DorroNexPlugin.Instance.Version;
        private bool isLogined;
        private bool isTrial; // 是否为试用账号
        /// <summary>
        /// True only while LoadFromRhino applies document values. AutoSaveAndUpdate returns early
        /// while it is set, because otherwise each assignment during loading would overwrite the
        /// JSON file and the document entries with a mix of loaded and default values.
        /// </summary>
        private bool isLoadingFromRhino;
        public bool IsLogined
        {
            get => isLogined;
            set
            {
                isLogined = value;
                RaisePropertyChanged(nameof(IsLogined));
            }
        }
        public bool IsTrial
        {
            get => isTrial;
            set
            {
                isTrial = value;
                RaisePropertyChanged(nameof(IsTrial));
            }
        }

        private string loginStatus = "未登录";
        public string LoginStatus
        {
            get => loginStatus;
            set
            {
                loginStatus = value;
                RaisePropertyChanged(nameof(LoginStatus));
            }
        }

        /// <summary>
        /// Order matters here. Document entries come first, so a WorkingDir stored in the document
        /// decides which JSON file is read. The file in WorkingDir, where every change is saved,
        /// wins whenever it exists, and the file in C:\dorronex is read only when it does not. With
        /// the default WorkingDir, both branches name the same file.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                LoadFromRhino();

                string destDIR = @"C:\dorronex";
                string exportjsonfile_copy = Path.Combine(destDIR, "tgklbtpro.json");
                if (File.Exists(exportjsonfile_copy) &&
                    (string.IsNullOrEmpty(WorkingDir) || !File.Exists(Path.Combine(WorkingDir, "tgklbtpro.json"))))
                {
                    LoadFromJson(exportjsonfile_copy);
                }
                // 尝试从工作目录中的JSON文件加载配置
                else if (!string.IsNullOrEmpty(WorkingDir) && Directory.Exists(WorkingDir))
                {
                    exportjsonfile_copy = Path.Combine(WorkingDir, "tgklbtpro.json");
                    if (File.Exists(exportjsonfile_copy))
                    {
                        LoadFromJson(exportjsonfile_copy);
                    }
                }

                // 如果气象文件不存在，使用插件目录下的默认文件
                if (!File.Exists(EpwPath))
                {
                    // File.Exists returns false for a null or empty path, so an EpwPath that
                    // neither store set also falls back here. The loading flag is already cleared,
                    // so this assignment runs AutoSaveAndUpdate, and the fallback path is written
                    // to the JSON file and the document at once.
                    EpwPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "Weather", "default.epw");
                }

                // Each weather file is checked on its own, so a chosen EPW can sit beside the
                // default DDY and STAT files.
                if (!File.Exists(DdyPath))
                {
                    DdyPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "Weather", "default.ddy");
                }

                if (!File.Exists(StatPath))
                {
                    StatPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "Weather", "default.stat");
                }
            }
            catch (Exception ex)
            {
                // Any exception stops loading at the point where it happened and is only written
                // to the debug output. Properties already assigned keep their new values, and the
                // rest keep their field defaults.
                System.Diagnostics.Debug.WriteLine($"加载设置失败: {ex.Message}");
            }
        }

        /// <summary>
        /// Assigns each DorroNex_ entry through its public setter, but only when the entry is
        /// non-empty and, for numbers, parses. Otherwise the current value stays, which is the
        /// field default on first load. With no active document, nothing changes and the flag is
        /// never raised.
        /// </summary>
        private void LoadFromRhino()
        {
            try
            {
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                if (doc == null) return;

                // Raised before the first assignment and cleared in finally, so saving is enabled
                // again even when a read throws.
                isLoadingFromRhino = true;

                // 从Rhino文档中加载保存的设置
                string workingDir = doc.Strings.GetValue("DorroNex_WorkingDir");
                if (!string.IsNullOrEmpty(workingDir))
                    WorkingDir = workingDir;

                string epwPath = doc.Strings.GetValue("DorroNex_EpwPath");
                if (!string.IsNullOrEmpty(epwPath))
                    EpwPath = epwPath;

                string ddyPath = doc.Strings.GetValue("DorroNex_DdyPath");
                if (!string.IsNullOrEmpty(ddyPath))
                    DdyPath = ddyPath;

                string statPath = doc.Strings.GetValue("DorroNex_StatPath");
                if (!string.IsNullOrEmpty(statPath))
                    StatPath = statPath;

                string northStr = doc.Strings.GetValue("DorroNex_North");
                // SaveToRhino writes decimal numbers in the invariant culture and they are read
                // back here the same way, so a stored 12.5 comes back as 12.5 whatever culture
                // saved or opens the document.
                if (!string.IsNullOrEmpty(northStr) && double.TryParse(northStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double north))
                    North = north;

                string startMonStr = doc.Strings.GetValue("DorroNex_StartMon");
                if (!string.IsNullOrEmpty(startMonStr) && int.TryParse(startMonStr, out int startMon))
                    StartMon = startMon;

                string endMonStr = doc.Strings.GetValue("DorroNex_EndMon");
                if (!string.IsNullOrEmpty(endMonStr) && int.TryParse(endMonStr, out int endMon))
                    EndMon = endMon;

                string startDayStr = doc.Strings.GetValue("DorroNex_StartDay");
                if (!string.IsNullOrEmpty(startDayStr) && int.TryParse(startDayStr, out int startDay))
                    StartDay = startDay;

                string endDayStr = doc.Strings.GetValue("DorroNex_EndDay");
                if (!string.IsNullOrEmpty(endDayStr) && int.TryParse(endDayStr, out int endDay))
                    EndDay = endDay;

                string startHourStr = doc.Strings.GetValue("DorroNex_StartHour");
                if (!string.IsNullOrEmpty(startHourStr) && int.TryParse(startHourStr, out int startHour))
                    StartHour = startHour;

                string endHourStr = doc.Strings.GetValue("DorroNex_EndHour");
                if (!string.IsNullOrEmpty(endHourStr) && int.TryParse(endHourStr, out int endHour))
                    EndHour = endHour;

                // Unlike the other settings, the wind vector is always replaced. When none of the
                // three keys is present, it becomes (1, 0, 0), which is the same as the field
                // default.
                string windVectorXStr = doc.Strings.GetValue("DorroNex_WindVector_X");
                double windVectorX = 1.0;
                if (!string.IsNullOrEmpty(windVectorXStr) && double.TryParse(windVectorXStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsedX))
                    windVectorX = parsedX;

                string windVectorYStr = doc.Strings.GetValue("DorroNex_WindVector_Y");
                double windVectorY = 0.0;
                if (!string.IsNullOrEmpty(windVectorYStr) && double.TryParse(windVectorYStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsedY))
                    windVectorY = parsedY;

                string windVectorZStr = doc.Strings.GetValue("DorroNex_WindVector_Z");
                double windVectorZ = 0.0;
                if (!string.IsNullOrEmpty(windVectorZStr) && double.TryParse(windVectorZStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsedZ))
                    windVectorZ = parsedZ;

                // A single assignment for all three components, so listeners get one notification
                // with the finished vector instead of three partial updates.
                WindVector = new Model_Vector(windVectorX, windVectorY, windVectorZ);

                string windwardStr = doc.Strings.GetValue("DorroNex_Windward");
                if (!string.IsNullOrEmpty(windwardStr) && double.TryParse(windwardStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double windward))
                    Windward = windward;

                string leewardStr = doc.Strings.GetValue("DorroNex_Leeward");
                if (!string.IsNullOrEmpty(leewardStr) && double.TryParse(leewardStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double leeward))
                    Leeward = leeward;

                string sidesStr = doc.Strings.GetValue("DorroNex_Sides");
                if (!string.IsNullOrEmpty(sidesStr) && double.TryParse(sidesStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double sides))
                    Sides = sides;

                string heightStr = doc.Strings.GetValue("DorroNex_Height");
                if (!string.IsNullOrEmpty(heightStr) && double.TryParse(heightStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double height))
                    Height = height;

                string meshSizeOfMeshingStr = doc.Strings.GetValue("DorroNex_MeshSizeOfMeshing");
                if (!string.IsNullOrEmpty(meshSizeOfMeshingStr) &&
                    double.TryParse(meshSizeOfMeshingStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double meshSizeOfMeshing))
                    MeshSizeOfMeshing = meshSizeOfMeshing;

                string meshSizeOfProbeStr = doc.Strings.GetValue("DorroNex_MeshSizeOfProbe");
                if (!string.IsNullOrEmpty(meshSizeOfProbeStr) &&
                    double.TryParse(meshSizeOfProbeStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double meshSizeOfProbe))
                    MeshSizeOfProbe = meshSizeOfProbe;

                string heightofSampleStr = doc.Strings.GetValue("DorroNex_HeightofSample");
                if (!string.IsNullOrEmpty(heightofSampleStr) &&
                    double.TryParse(heightofSampleStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double heightofSample))
                    HeightofSample = heightofSample;

                string cpuNumberStr = doc.Strings.GetValue("DorroNex_CpuNumber");
                // Parsed as an integer, so stored text with a decimal part such as 4.0 is rejected
                // and the current CpuNumber stays.
                if (!string.IsNullOrEmpty(cpuNumberStr) && int.TryParse(cpuNumberStr, out int cpuNumber))
                    CpuNumber = cpuNumber;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"从Rhino加载设置失败: {ex.Message}");
            }
            finally
            {
                isLoadingFromRhino = false;
            }
        }
        /// <summary>
        /// Get-only. Only the constructor that takes a serial number sets it, so it stays 0 for
        /// instances made with the parameterless constructor.
        /// </summary>
        uint DocumentRuntimeSerialNumber { get; }
        /// <summary>
        /// Both constructors assign Instance only after LoadSettings has returned.
        /// </summary>
        public ViewModel_GeneralSetting()
        {
            LoadSettings();
            Instance = this;
        }
        /// <summary>
        /// Besides loading, this constructor turns the plugin's SettingsSaved events into
        /// SettingsChangedMessage text and subscribes OnShowPanel to Panels.Show. The parameterless
        /// constructor does neither.
        /// </summary>
        public ViewModel_GeneralSetting(uint documentSerialNumber)
        {
            DocumentRuntimeSerialNumber = documentSerialNumber;
            DorroNexPlugin.Instance.SettingsSaved += (sender, args) =>
            {
                // Prefix increment, so the first save shows "SettingsSaved 1", the second
                // "SettingsSaved 2", and so on.
                SettingsChangedMessage = $"SettingsSaved {++m_saved_count}";
            };

            // Caches the persisted flag from plugin settings; it is false when never set.
            m_use_multiple_counters = UseMultipleCounters.GetValueOrDefault();
            Panels.Show += OnShowPanel;

            LoadSettings();
            Instance = this;
        }

        private void OnShowPanel(object sender, ShowPanelEventArgs e)
        {
            uint docSerial = e.DocumentSerialNumber;
        }

        /// <summary>
        /// Counts SettingsSaved events since construction. Only the serial-number constructor's
        /// handler increments it.
        /// </summary>
        int m_saved_count;

        string m_message;
        public string Message
        {
            // Returns an empty string instead of null, so bound text always gets a string.
            get => m_message ?? string.Empty;
            set => SetProperty(value, ref m_message, nameof(Message));
        }

        string m_settings_changed_message;
        public string SettingsChangedMessage
        {
            get => m_settings_changed_message ?? string.Empty;
            set => SetProperty(value, ref m_settings_changed_message, nameof(SettingsChangedMessage));
        }

        /// <summary>
        /// Backing field for UseMultipleCounters; the getter reads plugin settings rather than this
        /// field.
        /// </summary>
        private bool m_use_multiple_counters;
        public bool? UseMultipleCounters
        {
            // Read from the plugin's PersistentSettings on every get with a default of false, so
            // the getter never returns null even though the type is nullable.
            get => Settings.GetBool(nameof(UseMultipleCounters), false);
            set
            {
                m_use_multiple_counters = UseMultipleCounters.GetValueOrDefault();
                Settings.SetBool(nameof(UseMultipleCounters), value.GetValueOrDefault());
                SetProperty(value.GetValueOrDefault(), ref m_use_multiple_counters, nameof(UseMultipleCounters));
            }
        }

        public void IncrementCounter() => Counter = Counter + 1;

        /// <summary>
        /// All counters live in the plugin's PersistentSettings, not in the document or the JSON
        /// file, so they are shared across documents.
        /// </summary>
        public PersistentSettings Settings => DorroNexPlugin.Instance.Settings;

        public int Counter
        {
            // A missing key reads as 0, so the first IncrementCounter call stores 1.
            get => Settings.GetInteger(nameof(Counter), 0);
            set => Settings.SetInteger(nameof(Counter), value);
        }

        /// <summary>
        /// Read-modify-write through GetCounter and SetCounter; each index keeps its own count,
        /// separate from the unindexed Counter.
        /// </summary>
        public void IncrementCounter(int index) => SetCounter(index, GetCounter(index) + 1);

        /// <summary>
        /// Builds the per-index key: index 3 gives "Counter3", which cannot clash with the plain
        /// "Counter" key.
        /// </summary>
        public string GetKey(int index) => $"{nameof(Counter)}{index}";

        public int GetCounter(int index) => Settings.GetInteger(GetKey(index), 0);

        public void SetCounter(int index, int value) => Settings.SetInteger(GetKey(index), value);

        /// <summary>
        /// The default matches the fixed folder that LoadSettings checks first.
        /// </summary>
        private string workingDir = @"C:\dorronex";
        public string WorkingDir
        {
            get
            {
                return workingDir;
            }
            set
            {

                workingDir = value;
                RaisePropertyChanged(nameof(WorkingDir));
                // The save here writes tgklbtpro.json into the new folder and creates the folder
                // if needed, so choosing a directory leaves a settings file there at once.
                AutoSaveAndUpdate();
            }
        }

        /// <summary>
        /// Starts as null; LoadSettings replaces it with the stored path or the default EPW path.
        /// </summary>
        private string epwPath;
        public string EpwPath
        {
            get
            {
                return epwPath;
            }
            set
            {

                epwPath = value;
                RaisePropertyChanged(nameof(EpwPath));
                AutoSaveAndUpdate();
            }
        }
        private string ddyPath;
        public string DdyPath
        {
            get
            {
                return ddyPath;
            }
            set
            {

                ddyPath = value;
                RaisePropertyChanged(nameof(DdyPath));
                AutoSaveAndUpdate();
            }
        }
        private string statPath;
        public string StatPath
        {
            get
            {
                return statPath;
            }
            set
            {

                statPath = value;
                RaisePropertyChanged(nameof(StatPath));
                AutoSaveAndUpdate();
            }
        }

        private double north;
        public double North
        {
            get
            {
                return north;
            }
            set
            {

                north = value;
                RaisePropertyChanged(nameof(North));
                AutoSaveAndUpdate();


            }
        }

        /// <summary>
        /// The default period runs from month 1, day 1, hour 1 to month 12, day 31, hour 23. These
        /// six values are stored and reloaded exactly as set.
        /// </summary>
        private int startMon = 1;
        public int StartMon
        {
            get
            {
                return startMon;
            }
            set
            {

                startMon = value;
                RaisePropertyChanged(nameof(StartMon));
                AutoSaveAndUpdate();
            }
        }

        private int endMon = 12;
        public int EndMon
        {
            get
            {
                return endMon;
            }
            set
            {

                endMon = value;
                RaisePropertyChanged(nameof(EndMon));
                AutoSaveAndUpdate();
            }
        }

        private int startDay = 1;
        public int StartDay
        {
            get
            {
                return startDay;
            }
            set
            {

                startDay = value;
                RaisePropertyChanged(nameof(StartDay));
                AutoSaveAndUpdate();
            }
        }

        private int endDay = 31;
        public int EndDay
        {
            get
            {
                return endDay;
            }
            set
            {

                endDay = value;
                RaisePropertyChanged(nameof(EndDay));
                AutoSaveAndUpdate();
            }
        }

        private int startHour = 1;
        public int StartHour
        {
            get
            {
                return startHour;
            }
            set
            {

                startHour = value;
                RaisePropertyChanged(nameof(StartHour));
                AutoSaveAndUpdate();
            }
        }


        private int endHour = 23;
        public int EndHour
        {
            get
            {
                return endHour;
            }
            set
            {

                endHour = value;
                RaisePropertyChanged(nameof(EndHour));
                AutoSaveAndUpdate();
            }
        }

        /// <summary>
        /// The setter replaces the whole object. Serialize and SaveToRhino read X, Y and Z from
        /// whichever instance is current at save time.
        /// </summary>
        private Model_Vector windVector = new Model_Vector(1, 0, 0);
        public Model_Vector WindVector
        {
            get
            {
                return windVector;
            }
            set
            {

                windVector = value;
                RaisePropertyChanged(nameof(WindVector));
                AutoSaveAndUpdate();
            }
        }
        private double windward = 2;
        public double Windward
        {
            get
            {
                return windward;
            }
            set
            {

                // Rounded to one decimal before it is stored, so 2.36 becomes 2.4. Both the JSON
                // file and the document carry the rounded value.
                windward = Math.Round(value, 1);
                RaisePropertyChanged(nameof(Windward));
                AutoSaveAndUpdate();
            }
        }
        private double leeward = 4;
        public double Leeward
        {
            get
            {
                return leeward;
            }
            set
            {

                leeward = Math.Round(value, 1);
                RaisePropertyChanged(nameof(Leeward));
                AutoSaveAndUpdate();
            }
        }
        private double sides = 2;
        public double Sides
        {
            get
            {
                return sides;
            }
            set
            {

                sides = Math.Round(value, 1);
                RaisePropertyChanged(nameof(Sides));
                AutoSaveAndUpdate();
            }
        }
        private double height = 2;
        public double Height
        {
            get
            {
                return height;
            }
            set
            {

                height = Math.Round(value, 1);
                RaisePropertyChanged(nameof(Height));
                AutoSaveAndUpdate();
            }
        }

        private double meshSizeOfMeshing = 5;
        public double MeshSizeOfMeshing
        {
            get
            {
                return meshSizeOfMeshing;
            }
            set
            {
                // Same one-decimal rounding as Windward, so a mesh size of 5.04 is kept as 5.
                meshSizeOfMeshing = Math.Round(value, 1);
                RaisePropertyChanged(nameof(MeshSizeOfMeshing));
                AutoSaveAndUpdate();
            }
        }
        private double meshSizeOfProbe = 5;
        public double MeshSizeOfProbe
        {
            get
            {
                return meshSizeOfProbe;
            }
            set
            {

                meshSizeOfProbe = Math.Round(value, 1);
                RaisePropertyChanged(nameof(MeshSizeOfProbe));
                AutoSaveAndUpdate();
            }
        }
        private double heightofSample = 1;
        public double HeightofSample
        {
            get
            {
                return heightofSample;
            }
            set
            {

                heightofSample = Math.Round(value, 1);
                RaisePropertyChanged(nameof(HeightofSample));
                AutoSaveAndUpdate();
            }
        }
        private int cpuNumber = 4;
        public int CpuNumber
        {
            get
            {
                return cpuNumber;
            }
            set
            {

                // Stored as given without rounding; LoadFromRhino accepts only integer text for
                // it.
                cpuNumber = value;
                RaisePropertyChanged(nameof(CpuNumber));
                AutoSaveAndUpdate();
            }
        }

        /// <summary>
        /// Not part of the JSON file or the DorroNex_ document entries. It reaches the document
        /// only through GroundRefToRhino, although changing it still triggers a full save of the
        /// other settings.
        /// </summary>
        private double groundref = 0.2;
        public double Groundref
        {
            get
            {
                return groundref;
            }
            set
            {

                groundref = value;
                RaisePropertyChanged(nameof(Groundref));
                AutoSaveAndUpdate();
            }
        }

        /// <summary>
        /// RelayCommand generates a bindable command for this method. It writes the value under the
        /// key groundref, without the DorroNex_ prefix, into the active document and echoes it to
        /// the command line.
        /// </summary>
        [RelayCommand]
        public void GroundRefToRhino()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null) return;
            doc.Strings.SetString("groundref", Groundref.ToString(CultureInfo.InvariantCulture));
            RhinoApp.WriteLine($"设置地面粗糙度:{Groundref}");
        }


        /// <summary>
        /// Like Groundref, Domin_min and Domin_max are left out of the saved JSON and are written
        /// to the document only by DominMaxMinToRhino.
        /// </summary>
        private int domin_min = 2;
        public int Domin_min
        {
            get
            {
                return domin_min;
            }
            set
            {

                domin_min = value;
                RaisePropertyChanged(nameof(Domin_min));
                AutoSaveAndUpdate();
            }
        }
        private int domin_max = 24;
        public int Domin_max
        {
            get
            {
                return domin_max;
            }
            set
            {

                domin_max = value;
                RaisePropertyChanged(nameof(Domin_max));
                AutoSaveAndUpdate();
            }
        }

        /// <summary>
        /// Writes both bounds in one command, under unprefixed keys, so the two document entries
        /// are updated together.
        /// </summary>
        [RelayCommand]
        public void DominMaxMinToRhino()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null) return;
            doc.Strings.SetString("domin_min", Domin_min.ToString());
            doc.Strings.SetString("domin_max", Domin_max.ToString());
        }


        /// <summary>
        /// One instance of each recipe type is created with the view model. The list is written to
        /// neither the JSON file nor the document, so every construction rebuilds it from this
        /// initializer.
        /// </summary>
        private ObservableCollection<Model_RecipeBase> solvers = new ObservableCollection<Model_RecipeBase> {
            new Recipe_SunHour(),
            new Recipe_SunHour2(),
            new Recipe_SolarEnv(),
            new Recipe_AnnualDaylight(),
            new Recipe_AnnualGlare(),
            new Recipe_DaylightFactor(),
            new Recipe_GridBasedLight(),
            new Recipe_ViewBasedLight(),
            new Recipe_ShadeBenefit(),
            new Recipe_SunReflection(),
            new Recipe_SimpleRadiation(),
            new Recipe_AnnualLoad(),
            new Recipe_EUI(),
            new Recipe_UTCIHeatMap(),
            new Recipe_OutdoorComfortHeatMap(),
            new Recipe_OutdoorComfortWithShade(),
            new Recipe_ComfortMapping(),
            new Recipe_PMVWarmComfort2(),
            new Recipe_ComfortMappingAdaptive(),
            new Recipe_PV(),
            new Recipe_UWG(),
            new Recipe_InWind(),
            new Recipe_OutWind(),
            new Recipe_GenWindow(),
            new Recipe_PreviewDatas(),
            new Recipe_PreviewWindRose(),
            new Recipe_ValQuery()};
        public ObservableCollection<Model_RecipeBase> Solvers
        {
            get
            {
                return solvers;
            }
            set
            {

                // Replacing the collection triggers a save even though Solvers itself is not
                // serialized. Adding to or removing from the existing collection does not go
                // through this setter, so it saves nothing.
                solvers = value;
                RaisePropertyChanged(nameof(Solvers));
                AutoSaveAndUpdate();
            }
        }

        private Model_RecipeBase selectRecipe;
        public Model_RecipeBase SelectRecipe
        {
            get
            {
                return selectRecipe;
            }
            set
            {

                // The second notification uses the dotted name "SelectRecipe.IconPath" for
                // listeners that match that exact string. The selection itself is not saved; the
                // save rewrites only the other settings.
                selectRecipe = value;
                RaisePropertyChanged(nameof(SelectRecipe));
                RaisePropertyChanged("SelectRecipe.IconPath");

                AutoSaveAndUpdate();
            }
        }

        /// <summary>
        /// Uses the Windows Forms folder dialog. Cancel leaves WorkingDir unchanged, while OK
        /// assigns it through the setter, which saves into the chosen folder.
        /// </summary>
        public void SelDir()
        {
            FolderBrowserDialog selDir = new FolderBrowserDialog();
            if (selDir.ShowDialog() == DialogResult.OK)
            {
                WorkingDir = selDir.SelectedPath;
            }
        }
        /// <summary>
        /// Each selector passes a lambda that assigns through the property setter, so a picked file
        /// is saved as soon as it is chosen.
        /// </summary>
        public void SelEpw() => SelectFile("epw", (path) => EpwPath = path);
        public void Selddy() => SelectFile("ddy", (path) => DdyPath = path);
        public void Selstat() => SelectFile("stat", (path) => StatPath = path);
        /// <summary>
        /// 统一的文件选择方法，使用Eto.Forms.OpenFileDialog
        /// </summary>
        /// <param name="fileType">文件类型（epw/ddy/stat）</param>
        /// <param name="setPathAction">设置路径的回调方法</param>
        public void SelectFile(string fileType, Action<string> setPathAction)
        {
            // An Eto dialog, shown later with Rhino's main window as its parent.
            var fileDialog = new Eto.Forms.OpenFileDialog();

            // 根据文件类型设置过滤器和标题
            switch (fileType.ToLower())
            {
                // fileType is lowercased first, so "EPW" and "epw" pick the same filter. Any other
                // value falls to default and gets only the all-files filter. A null fileType
                // throws at ToLower before the dialog opens.
                case "epw":
                    fileDialog.Filters.Add(new Eto.Forms.FileFilter("EPW Files", ".epw"));
                    fileDialog.Title = "选择EPW气象文件";
                    break;
                case "ddy":
                    fileDialog.Filters.Add(new Eto.Forms.FileFilter("DDY Files", ".ddy"));
                    fileDialog.Title = "选择DDY设计日文件";
                    break;
                case "stat":
                    fileDialog.Filters.Add(new Eto.Forms.FileFilter("STAT Files", ".stat"));
                    fileDialog.Title = "选择STAT统计文件";
                    break;
                default:
                    fileDialog.Title = "选择文件";
                    break;
            }

            // 添加通用文件过滤器
            fileDialog.Filters.Add(new Eto.Forms.FileFilter("所有文件", ".*"));

            // 显示文件对话框（使用Rhino的主窗口作为父窗口）
            if (fileDialog.ShowDialog(RhinoEtoApp.MainWindow) == Eto.Forms.DialogResult.Ok)
            {
                // Called only when the dialog returns Ok; after cancel, the current path stays as
                // it was.
                setPathAction(fileDialog.FileName);
            }
        }

        /// <summary>
        /// 保存所有设置到指定目录
        /// </summary>
        public void AutoSaveAndUpdate()
        {
            // Returns without writing while document values are loading or when WorkingDir is null
            // or empty. Otherwise every call rewrites the whole file, whichever property changed.
            if (isLoadingFromRhino || string.IsNullOrEmpty(WorkingDir)) return;

            // 确保目录存在
            if (!Directory.Exists(WorkingDir))
            {
                // CreateDirectory also creates missing parent folders, so a nested WorkingDir path
                // works on the first save.
                Directory.CreateDirectory(WorkingDir);
            }

            // 创建完整的文件路径（放在WorkingDir目录下）
            string fullPath = Path.Combine(WorkingDir, "tgklbtpro.json");

            // Serialize writes the file first and then the document entries, so each save updates
            // both stores.
            Serialize(fullPath);
        }

        /// <summary>
        /// 保存所有设置到JSON文件
        /// </summary>
        public void Serialize(string exportjsonfile)
        {
            // An anonymous object: its property names become the JSON keys, and WindVector is
            // nested as an object with X, Y and Z. Groundref, Domin_min, Domin_max, Solvers and
            // SelectRecipe are not included.
            var settings = new
            {
                WorkingDir,
                EpwPath,
                DdyPath,
                StatPath,
                North,
                StartMon,
                EndMon,
                StartDay,
                EndDay,
                StartHour,
                EndHour,
                WindVector = new { WindVector.X, WindVector.Y, WindVector.Z },
                Windward,
                Leeward,
                Sides,
                Height,
                MeshSizeOfMeshing,
                MeshSizeOfProbe,
                HeightofSample,
                CpuNumber
            };

            string json = Newtonsoft.Json.JsonConvert.SerializeObject(settings, Newtonsoft.Json.Formatting.Indented);
            // WriteAllText replaces any existing file. Nothing here catches an IO exception, so it
            // propagates out of the calling setter and SaveToRhino does not run.
            File.WriteAllText(exportjsonfile, json);

            // 保存到Rhino文档中
            SaveToRhino();
        }

        /// <summary>
        /// 保存设置到Rhino文档中
        /// </summary>
        private void SaveToRhino()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // With no active document, the JSON file has already been written and only the
            // document step is skipped.
            if (doc == null) return;

            // These keys have to match the ones LoadFromRhino reads. The wind vector is split into
            // three entries because document strings hold only text.
            doc.Strings.SetString("DorroNex_WorkingDir", WorkingDir);
            doc.Strings.SetString("DorroNex_EpwPath", EpwPath);
            doc.Strings.SetString("DorroNex_DdyPath", DdyPath);
            doc.Strings.SetString("DorroNex_StatPath", StatPath);
            doc.Strings.SetString("DorroNex_North", North.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_StartMon", StartMon.ToString());
            doc.Strings.SetString("DorroNex_EndMon", EndMon.ToString());
            doc.Strings.SetString("DorroNex_StartDay", StartDay.ToString());
            doc.Strings.SetString("DorroNex_EndDay", EndDay.ToString());
            doc.Strings.SetString("DorroNex_StartHour", StartHour.ToString());
            doc.Strings.SetString("DorroNex_EndHour", EndHour.ToString());
            doc.Strings.SetString("DorroNex_WindVector_X", WindVector.X.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_WindVector_Y", WindVector.Y.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_WindVector_Z", WindVector.Z.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_Windward", Windward.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_Leeward", Leeward.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_Sides", Sides.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_Height", Height.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_MeshSizeOfMeshing", MeshSizeOfMeshing.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_MeshSizeOfProbe", MeshSizeOfProbe.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_HeightofSample", HeightofSample.ToString(CultureInfo.InvariantCulture));
            doc.Strings.SetString("DorroNex_CpuNumber", CpuNumber.ToString());
        }
    }
}
