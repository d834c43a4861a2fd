/*
 * Supplies the base for every analysis recipe. It holds the type, command and description with
 * change notification, the layer names that layer checks use, and the shared group labels. The
 * constructor reads the instruction file beside the assembly and replaces the description with the
 * entry found for the command. The command also drives execution: RunAnalyze either plays the
 * Grasshopper file named after it or runs it as a Rhino script, and IsValide with WhyIsNotValid
 * report whether launching should go ahead.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using DorroNex.Function;
using static DorroNex.Models.Recipe.Model_RecipeBase;

namespace DorroNex.Models.Recipe
{
    /// <summary>
    /// 配方模型基类，包含基本属性和通知属性更改的方法
    /// </summary>
    public abstract class Model_RecipeBase : INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields are written only through SetField, so an assignment that changes a
        /// value notifies listeners.
        /// </summary>
        private RecipeType _type;
        private string _command;
        private string _description;

        /// <summary>
        /// 配方组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 配方类型
        /// </summary>
        public RecipeType Type
        {
            get => _type;
            set => SetField(ref _type, value);
        }
        /// <summary>
        /// 配方命令
        /// </summary>
        public string Command
        {
            get => _command;
            set => SetField(ref _command, value);
        }
        /// <summary>
        /// 配方描述
        /// </summary>
        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }
        /// <summary>
        /// 配方图标路径
        /// </summary>
        public string IconPath;

        /// <summary>
        /// 非法的原因
        /// </summary>
        public virtual string WhyIsNotValid { get; set; }

        /// <summary>
        /// 程序集位置
        /// </summary>
        public string AssemblyLocation { get => Assembly.GetExecutingAssembly().Location; }


        /// <summary>
        /// 程序集目录
        /// </summary>
        public string AssemblyDir { get => Path.GetDirectoryName(AssemblyLocation); }

        /// <summary>
        /// Layer names used by the derived IsValide checks. They are public instance fields, so
        /// each recipe holds its own copy that can be changed independently.
        /// </summary>
        public string _layerInlet = "ixvirencfd::inlet";
        public string _layOutlet = "ixvirencfd::outlet";
        public string _layRoom = "ixvirenbem::room";
        public string _layTarget = "ixvirenlbt::target";

        /// <summary>
        /// 初始化配方，并从说明文件中读取配方描述
        /// </summary>
        protected Model_RecipeBase(RecipeType type, string command, string description)
        {
            // These setters raise PropertyChanged, but no handler can be attached during
            // construction, so nobody is notified.
            Type = type;
            Command = command;
            Description = description;

            // The file is read on every recipe construction. If Resource\instruction.typ is
            // missing, ReadAllText throws and no recipe can be created.
            string instructionPath = Path.Combine(AssemblyDir, "Resource", "instruction.typ");
            TypstConfigManager configManager = new TypstConfigManager(File.ReadAllText(instructionPath));
            // The description argument is always overwritten here, so the text returned for
            // Command is what Description finally holds.
            Description = configManager.GetConfigJsonByName(Command);
        }

        #region Propertys

        /// <summary>
        /// The group labels are public, static and mutable. Each recipe copies the current value
        /// into GroupName when built, so a later change affects only recipes created afterwards.
        /// </summary>
        public static string hot = "热";
        public static string wind = "风";
        public static string light = "光";
        public static string tool = "工具";
        public static string data = "气象";



        /// <summary>
        /// 配方名称
        /// </summary>
        public string Name
        {
            // Name is recomputed from Type on each read and raises no notification of its own when
            // Type changes.
            get => Type.GetDescription();

        }

        /// <summary>
        /// GH配方加载命令
        /// </summary>
        public string GHFileCommand
        {
            get
            {
                // For Command "ixviren_eui" this gives "'-GrasshopperPlayer " followed by the
                // assembly folder + \GHFiles\ixviren_eui.gh. The file's existence is not checked.
                string ghFilePath = Path.Combine(AssemblyDir, "GHFiles", this.Command + ".gh");
                // In a Rhino script the leading apostrophe lets the command run nested, and the
                // hyphen selects the command-line form of GrasshopperPlayer.
                return "'-GrasshopperPlayer " + ghFilePath;

            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns false without raising anything; setting Command to its
            // current string, for example, leaves listeners untouched.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            // A change to Command also raises a notification named "IconPath", so bindings to
            // IconPath re-read it.
            if (propertyName == "Command")
            {
                OnPropertyChanged("IconPath");
            }
            return true;
        }

        /// <summary>
        /// 运行分析，type为0时运行GH文件，否则直接运行命令
        /// </summary>
        public void RunAnalyze(int type = 0)
        {
            // Any nonzero type, negatives included, runs Command itself as a Rhino script instead
            // of the Grasshopper file.
            if (type == 0)
            {
                Rhino.RhinoApp.RunMenuScript(GHFileCommand);
            }
            else
            {
                Rhino.RhinoApp.RunMenuScript(Command);
            }
        }

        /// <summary>
        /// 检查配方运行条件是否满足
        /// </summary>
        public virtual bool IsValide()
        {
            // The base check always passes and sets no WhyIsNotValid; only overriding recipes can
            // report false.
            return true;
        }

        /// <summary>
        /// 配方类型枚举类
        /// </summary>
        public enum RecipeType
        {
            /// <summary>
            /// 窗墙比建窗
            /// </summary>
            [Description("窗墙比建窗")]
            WinRatGenWindow,

            /// <summary>
            /// 结果面积查询
            /// </summary>
            [Description("结果面积查询")]
            ResultAreaQuery,

            /// <summary>
            /// 气象数据
            /// </summary>
            [Description("气象数据")]
            WeatherData,

            /// <summary>
            /// 风玫瑰
            /// </summary>
            [Description("风玫瑰")]
            WindRose,

            /// <summary>
            /// 日照分析
            /// </summary>
            [Description("日照分析")]
            SunlightAnalysis,

            /// <summary>
            /// 日照分析【窗日照时间】
            /// </summary>
            [Description("日照分析【窗日照时间】")]
            SunlightAnalysis2,

            /// <summary>
            /// 日照包络
            /// </summary>
            [Description("日照包络")]
            SolarEnvelope,

            /// <summary>
            /// 采光系数DF
            /// </summary>
            [Description("采光系数(DF)")]
            DaylightFactor,


            /// <summary>
            /// 时间点照度
            /// </summary>
            [Description("时间点照度【CIE天空】")]
            PointInTimeIlluminance,

            /// <summary>
            /// 时间点眩光
            /// </summary>
            [Description("时间点眩光【CIE天空】")]
            PointInTimeGlare,

            /// <summary>
            /// DA年日照
            /// </summary>
            [Description("日光自主性(DA)")]
            DaylightAutonomy,

            /// <summary>
            /// GA年眩光
            /// </summary>
            [Description("眩光自主性(GA)")]
            GlareAutonomy,

            /// <summary>
            /// 有益遮阳分析
            /// </summary>
            [Description("有益遮阳分析")]
            BeneficialShadingAnalysis,

            /// <summary>
            /// 室内风环境
            /// </summary>
            [Description("室内风环境")]
            IndoorWindEnvironment,


            /// <summary>
            /// 室外风环境
            /// </summary>
            [Description("室外风环境")]
            OutdoorWindEnvironment,

            /// <summary>
            /// 辐射分析
            /// </summary>
            [Description("辐射分析")]
            RadiationAnalysis,

            /// <summary>
            /// 负荷计算
            /// </summary>
            [Description("负荷计算")]
            LoadCalculation,


            /// <summary>
            /// 室内热舒适评价【PMV】(ThermalMap求解器|速度快)
            /// </summary>
            [Description("室内热舒适评价【PMV】(ThermalMap求解器|速度快)")]
            PMVThermalComfort,


            /// <summary>
            /// 室内热舒适评价【PMV】(OSM求解器|更精确)
            /// </summary>
            [Description("室内热舒适评价【PMV】(OSM求解器|更精确)")]
            PMVThermalComfort2,


            /// <summary>
            /// 室内热舒适评价【Adaptive】(ThermalMap求解器|自然通风状态)
            /// </summary>
            [Description("室内热舒适评价【Adaptive】(ThermalMap求解器|自然通风状态)")]
            AdaptiveThermalComfort,


            /// <summary>
            /// 室外环境热舒适评价【UTCI模型】(热力图|指定时段)
            /// </summary>
            [Description("室外环境热舒适评价【UTCI模型】(热力图|指定时段)")]
            UTCIThermalComfortHM,


            /// <summary>
            /// 室外环境热舒适评价【PET模型】(热力图|指定时段)
            /// </summary>
            [Description("室外环境热舒适评价【PET模型】(热力图|指定时段)")]
            PETThermalComfortHM,

            /// <summary>
            ///室外环境热舒适评价【UTCI模型】(单点对比图)
            /// </summary>
            [Description("室外环境热舒适评价【UTCI模型】(单点对比图)")]
            UTCIThermalComfortSD,

            /// <summary>
            /// 热岛效应
            /// </summary>
            [Description("热岛效应")]
            HeatIslandEffect,

            /// <summary>
            /// 光伏发电量
            /// </summary>
            [Description("光伏发电量")]
            Photovoltaics,

            /// <summary>
            /// 单位面积能耗
            /// </summary>
            [Description("单位面积能耗EUI")]
            EUI,

            /// <summary>
            /// 室外环境舒适度评价【UTCI模型】(热力图|全年比例)
            /// </summary>
            [Description("室外环境舒适度评价【UTCI模型】(热力图|全年比例)")]
            UTCIHeatMap,

            /// <summary>
            /// 反射时长评估
            /// </summary>
            [Description("反射时长评估")]
            SunReflection,
        }
    }

    /// <summary>
    /// 配方参数基类
    /// </summary>
    public class ParameterBase
    {
        /// <summary>
        /// 配方类型
        /// </summary>
        public RecipeType Type { get; set; }
    }

}
