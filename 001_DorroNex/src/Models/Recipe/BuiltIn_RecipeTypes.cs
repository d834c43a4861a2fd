/*
 * Defines the concrete analysis recipes. Each class passes a RecipeType, a command name and a
 * description to the Model_RecipeBase constructor, then sets GroupName to one of the base's shared
 * group labels (light, hot, wind, tool or data). The base constructor replaces the description
 * passed here with the instruction-file text found for the command, and the command also names the
 * Grasshopper file that GHFileCommand loads. Recipes that need model layers override IsValide:
 * they look objects up by layer through RhinoFunc and store a message in WhyIsNotValid. The others
 * inherit the base check, which always passes.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using DorroNex.Function;
using DorroNex.Models.Recipe;
using static DorroNex.Models.Recipe.Model_RecipeBase;

namespace DorroNex.Models.Recipe
{
    /// <summary>
    /// 太阳时分析
    /// </summary>
    public class Recipe_SunHour : Model_RecipeBase
    {

        /// <summary>
        /// The command "ixviren_sunhours" makes GHFileCommand point at
        /// GHFiles\ixviren_sunhours.gh beside the assembly.
        /// </summary>
        public Recipe_SunHour()
            : base(
                 type: RecipeType.SunlightAnalysis,
                 command: "ixviren_sunhours",
                 description: "1.设置气象数据\nepw文件、北向角、网格尺寸、分析时段、CPU核数\n2.指定图层\n建筑物→sunhour_target 地面→sunhour_ground 遮挡物→sunhour_context\n3.运行分析"
             )
        {
            // GroupName is a plain auto-property, so unlike Type, Command and Description, setting
            // it raises no PropertyChanged.
            this.GroupName = light;
        }

        public override bool IsValide()
        {
            // The list only receives the out parameter; the objects found are not used.
            List<Rhino.DocObjects.RhinoObject> rhinoObjects = new List<Rhino.DocObjects.RhinoObject>();

            bool sTargetLayerExist = RhinoFunc.GetObjectsByLayers(_layTarget, out rhinoObjects);
            // The message is stored whether or not the lookup succeeds, so it is meaningful only
            // after a false result.
            WhyIsNotValid = "未设置目标建筑图层[ixvirenlbt::target]或目标建筑（已设置图层）被锁定，请解锁后重试！";
            // Only the _layTarget lookup, "ixvirenlbt::target" by default, decides the result.
            return sTargetLayerExist;

        }
    }

    /// <summary>
    /// Needs three things at once: the target layer, the window layer and at least one target
    /// object carrying the FloorInf attribute.
    /// </summary>
    public class Recipe_SunHour2 : Model_RecipeBase
    {

        public Recipe_SunHour2()
            : base(
                 type: RecipeType.SunlightAnalysis2,
                 command: "ixviren_sunhours_detail",
                 description: "1.设置气象数据\nepw文件、北向角、网格尺寸、分析时段、CPU核数\n2.指定图层\n建筑物→sunhour_target 地面→sunhour_ground 遮挡物→sunhour_context\n 窗→window\n3.指定属性\n建筑物→FloorInf\n4.运行分析"
             )
        {
            this.GroupName = light;
        }

        public override bool IsValide()
        {
            List<Rhino.DocObjects.RhinoObject> sTargetObjs = new List<Rhino.DocObjects.RhinoObject>();
            List<Rhino.DocObjects.RhinoObject> winObjs = new List<Rhino.DocObjects.RhinoObject>();

            bool sTargetLayerExist = RhinoFunc.GetObjectsByLayers(_layTarget, out sTargetObjs);
             // The window layer is looked up even when the target layer is missing. Only whether
             // the lookup succeeds matters; its objects are not examined.
             bool winLayerExist = RhinoFunc.GetObjectsByLayers("ixvirenbem::window", out winObjs); 

            bool sAttiExist = false;
            // Without target objects the attribute scan is skipped and sAttiExist stays false, so
            // the recipe is invalid.
            if (sTargetLayerExist)
            {
                // One object with FloorInf is enough. With three target objects where the second
                // has it, the loop stops there and the third is never checked.
                foreach(var sObj in sTargetObjs)
                {
                   bool attiExist = RhinoFunc.ObjectExistAttribute("FloorInf", sObj);
                    if (attiExist)
                    {
                        sAttiExist = true;
                        break;
                    }

                }
            }

            // One message covers all three conditions and is set regardless of the outcome, so it
            // does not say which condition failed.
            WhyIsNotValid = "未设置目标建筑图层[ixvirenlbt::target]或窗体图层[ixvirenbem:window]或目标建筑为指定属性[FloorInf]，请检查后重试！";
            // Non-short-circuit & on bools is still true only when all three are true; every
            // operand was already computed above.
            return sTargetLayerExist&sAttiExist& winLayerExist;

        }
    }

    /// <summary>
    /// 年时间点照度分析
    /// </summary>
    public class Recipe_AnnualDaylight : Model_RecipeBase
    {
        public Recipe_AnnualDaylight()
            : base(
                 type: RecipeType.DaylightAutonomy,
                 command: "ixviren_annual_daylight",
                 description: "年日照分析"
             )
        {
            this.GroupName = light;
        }
    }

    /// <summary>
    /// 年时间眩光分析
    /// </summary>
    public class Recipe_AnnualGlare : Model_RecipeBase
    {
        /// <summary>
        /// There is no IsValide override, so this recipe always passes the layer check.
        /// </summary>
        public Recipe_AnnualGlare()
            : base(
                 type: RecipeType.GlareAutonomy,
                 command: "ixviren_annual_glare",
                 description: "年眩光分析"
             )
        {
            this.GroupName = light;
        }
    }





    /// <summary>
    /// 时间点load计算
    /// </summary>
    public class Recipe_AnnualLoad : Model_RecipeBase
    {

        /// <summary>
        /// The command keeps its mixed case, so the file looked up is
        /// GHFiles\ixviren_annual_Load.gh.
        /// </summary>
        public Recipe_AnnualLoad()
            : base(
                 type: RecipeType.LoadCalculation,
                 command: "ixviren_annual_Load",
                 description: "年负荷计算"
             )
        {
            this.GroupName = hot;
        }
    }

    /// <summary>
    /// 时间点热舒适映射
    /// </summary>
    public class Recipe_ComfortMapping : Model_RecipeBase
    {
        /// <summary>
        /// Maps to RecipeType.PMVThermalComfort, while Recipe_PMVWarmComfort2 uses
        /// PMVThermalComfort2; both sit in the hot group.
        /// </summary>
        public Recipe_ComfortMapping()
            : base(
                 type: RecipeType.PMVThermalComfort,
                 command: "ixviren_comfort_mapping_pmv",
                 description: "PMV热舒适"
             )

        {
            this.GroupName = hot;
        }
    }
    /// <summary>
    /// 时间点热舒适映射Adaptive
    /// </summary>
    public class Recipe_ComfortMappingAdaptive : Model_RecipeBase
    {
        /// <summary>
        /// The command string is used exactly as spelled, both for the instruction-file lookup and
        /// for the .gh file name.
        /// </summary>
        public Recipe_ComfortMappingAdaptive()
            : base(
                 type: RecipeType.AdaptiveThermalComfort,
                 command: "ixviren_comfort_mapping_adptive",
                 description: "Adaptive热舒适"
             )
        {
            this.GroupName = hot;
        }
    }

    /// <summary>
    /// 采光系数DF
    /// </summary>
    public class Recipe_DaylightFactor : Model_RecipeBase
    {

        public Recipe_DaylightFactor()
            : base(
                 type: RecipeType.DaylightFactor,
                 command: "ixviren_daylight_factor",
                 description: "采光系数分析"
             )
        {
            this.GroupName = light;
        }
    }

    /// <summary>
    /// 窗墙比建窗
    /// </summary>
    public class Recipe_GenWindow : Model_RecipeBase
    {
        /// <summary>
        /// In the tool group. RunAnalyze with type 0 plays GHFiles\ixviren_genWindow.gh; any other
        /// type runs "ixviren_genWindow" as a Rhino script.
        /// </summary>
        public Recipe_GenWindow()
            : base(
                 type: RecipeType.WinRatGenWindow,
                 command: "ixviren_genWindow",
                 description: "窗墙比建窗"
             )
        {
            this.GroupName = tool;
        }
    }

    /// <summary>
    /// 时间点照度
    /// </summary>
    public class Recipe_GridBasedLight : Model_RecipeBase
    {
        public Recipe_GridBasedLight()
            : base(
                 type: RecipeType.PointInTimeIlluminance,
                 command: "ixviren_gridbasedlight",
                 description: "时间点照度分析"
             )
        {
            this.GroupName = light;
        }
    }

    /// <summary>
    /// 室内风环境
    /// </summary>
    public class Recipe_InWind : Model_RecipeBase
    {

        public Recipe_InWind()
            : base(
                 type: RecipeType.IndoorWindEnvironment,
                 command: "ixviren_inwind",
                 description: "室内风环境"

             )
        {
            this.GroupName = wind;
        }

        /// <summary>
        /// The layers are checked in the order inlet, outlet, room, and the first missing one ends
        /// the check. With an inlet but no outlet, for example, the room layer is never looked up.
        /// </summary>
        public override bool IsValide()
        {
            List<Rhino.DocObjects.RhinoObject> rhinoObjects = new List<Rhino.DocObjects.RhinoObject>();

            // The names come from the base instance fields _layerInlet, _layOutlet and _layRoom.
            // Changing those fields on an instance changes both what is checked and what the
            // message names.
            bool InletExist = RhinoFunc.GetObjectsByLayers(_layerInlet, out rhinoObjects);
            if (!InletExist)
            {
                // With the default field value the message embeds "ixvirencfd::inlet".
                WhyIsNotValid = "未设置速度入口图层" + _layerInlet+",请检查后重试!";
                return false;
            }

            bool OutExist = RhinoFunc.GetObjectsByLayers(_layOutlet, out rhinoObjects);
            if (!OutExist)
            {
                WhyIsNotValid = "未设置速度出口图层" + _layOutlet + ",请检查后重试!";
                return false;
            }



            bool RoomExist = RhinoFunc.GetObjectsByLayers(_layRoom, out rhinoObjects);
            if (!RoomExist)
            {
                WhyIsNotValid = "未设置房间的图层" + _layRoom + ",请检查后重试!";
                return false;
            }


            // Reached only after all three lookups succeed; WhyIsNotValid then keeps whatever
            // value it had before.
            return true;
        }
    }

    /// <summary>
    /// 室外热舒适
    /// </summary>
    public class Recipe_OutdoorComfortHeatMap : Model_RecipeBase
    {

        public Recipe_OutdoorComfortHeatMap()
            : base(
                 type: RecipeType.UTCIThermalComfortHM,
                 command: "ixviren_outdoorcomfort_HeatMap",
                 description: "室外热舒适热力图"
             )
        {
            this.GroupName = hot;
        }

        /// <summary>
        /// Ground is checked before context, and both use literal layer names rather than the base
        /// fields.
        /// </summary>
        public override bool IsValide()
        {
            List<Rhino.DocObjects.RhinoObject> rhinoObjects = new List<Rhino.DocObjects.RhinoObject>();

            bool sGroundExist = RhinoFunc.GetObjectsByLayers("ixvirenlbt::ground", out rhinoObjects);
            if (!sGroundExist)
            {
                // A missing ground layer returns here, so the context layer is not looked up.
                WhyIsNotValid = "未设置评价场地的图层,请检查后重试!";
                return false;
            }

            bool sContextExist = RhinoFunc.GetObjectsByLayers("ixvirenlbt::context", out rhinoObjects);
            if (!sContextExist)
            {
                WhyIsNotValid = "未设置遮挡物的图层,请检查后重试!";
                return false;
            }

            return true;


        }
    }

    /// <summary>
    /// 带遮阳室外热舒适
    /// </summary>
    public class Recipe_OutdoorComfortWithShade : Model_RecipeBase
    {
        public Recipe_OutdoorComfortWithShade()
            : base(
                 type: RecipeType.UTCIThermalComfortSD,
                 command: "ixviren_outdoorcomfort_with_shade",
                 description: "带遮阳室外热舒适"
             )
        {
            this.GroupName = hot;
        }

        /// <summary>
        /// The shaded variant requires only the context layer; there is no ground check.
        /// </summary>
        public override bool IsValide()
        {
            List<Rhino.DocObjects.RhinoObject> rhinoObjects = new List<Rhino.DocObjects.RhinoObject>();
            bool sContextExist = RhinoFunc.GetObjectsByLayers("ixvirenlbt::context", out rhinoObjects);
            if (!sContextExist)
            {
                WhyIsNotValid = "未设置遮挡物的图层,请检查后重试!";
                return false;
            }

            return true;


        }
    }

    /// <summary>
    /// 室外风环境
    /// </summary>
    public class Recipe_OutWind : Model_RecipeBase
    {
        public Recipe_OutWind()
            : base(
                 type: RecipeType.OutdoorWindEnvironment,
                 command: "ixviren_outwind",
                 description: "室外风环境"
             )
        {
            this.GroupName = wind;
        }

        public override bool IsValide()
        {
            List<Rhino.DocObjects.RhinoObject> rhinoObjects = new List<Rhino.DocObjects.RhinoObject>();

            // The literal equals the default of _layTarget but does not follow changes made to
            // that field.
            bool targetExist = RhinoFunc.GetObjectsByLayers("ixvirenlbt::target", out rhinoObjects);
            if (!targetExist)
            {
                WhyIsNotValid = "未设置建筑物图层{ixvirenlbt::target},请检查后重试!";
                return false;
            }

            return true;


        }
    }

    /// <summary>
    /// 气象数据
    /// </summary>
    public class Recipe_PreviewDatas : Model_RecipeBase
    {

        /// <summary>
        /// Weather-data recipes make up the data group and have no layer requirement.
        /// </summary>
        public Recipe_PreviewDatas()
            : base(
                 type: RecipeType.WeatherData,
                 command: "ixviren_previewDatas",
                 description: "气象数据预览"
             )
        {
            this.GroupName = data;
        }
    }

    /// <summary>
    /// 风玫瑰
    /// </summary>
    public class Recipe_PreviewWindRose : Model_RecipeBase
    {

        public Recipe_PreviewWindRose()
            : base(
                 type: RecipeType.WindRose,
                 command: "ixviren_previewwindrose",
                 description: "风玫瑰预览"
             )
        {
            this.GroupName = data;
        }
    }

    /// <summary>
    /// 有益遮阳
    /// </summary>
    public class Recipe_ShadeBenefit : Model_RecipeBase
    {

        /// <summary>
        /// "ixviren_shadebenift" is used as spelled to find both the instruction text and the .gh
        /// file.
        /// </summary>
        public Recipe_ShadeBenefit()
            : base(
                 type: RecipeType.BeneficialShadingAnalysis,
                 command: "ixviren_shadebenift",
                 description: "有益遮阳分析"
             )
        {
            this.GroupName = hot;
        }
    }

    /// <summary>
    /// 简化辐射分析
    /// </summary>
    public class Recipe_SimpleRadiation : Model_RecipeBase
    {

        public Recipe_SimpleRadiation()
            : base(
                 type: RecipeType.RadiationAnalysis,
                 command: "ixviren_simpleradiation",
                 description: "简化辐射分析"
             )
        {
            this.GroupName = hot;
        }
    }

    /// <summary>
    /// 城市热岛UWG
    /// </summary>
    public class Recipe_UWG : Model_RecipeBase
    {
        public Recipe_UWG()
            : base(
                 type: RecipeType.HeatIslandEffect,
                 command: "ixviren_uwg",
                 description: "城市热岛效应"
             )
        {
            this.GroupName = hot;
        }
    }

    /// <summary>
    /// 面积统计
    /// </summary>
    public class Recipe_ValQuery : Model_RecipeBase
    {
        public Recipe_ValQuery()
            : base(
                 type: RecipeType.ResultAreaQuery,
                 command: "ixviren_valQuery",
                 description: "结果面积查询"
             )
        {
            this.GroupName = tool;
        }
    }

    /// <summary>
    /// 实时情况的视点眩光分析
    /// </summary>
    public class Recipe_ViewBasedLight : Model_RecipeBase
    {

        /// <summary>
        /// Enum member PointInTimeGlare, listed in the light group.
        /// </summary>
        public Recipe_ViewBasedLight()
            : base(
                 type: RecipeType.PointInTimeGlare,
                 command: "ixviren_viewbasedlight",
                 description: "视点眩光"
             )
        {
            this.GroupName = light;
        }
    }

    /// <summary>
    /// 光伏发电量
    /// </summary>
    public class Recipe_PV : Model_RecipeBase
    {
        public Recipe_PV()
            : base(
                 type: RecipeType.Photovoltaics,
                 command: "ixviren_photovoltaics",
                 description: "光伏发电量"
             )
        {
            this.GroupName = hot;
        }

        public override bool IsValide()
        {
            List<Rhino.DocObjects.RhinoObject> rhinoObjects = new List<Rhino.DocObjects.RhinoObject>();

            // "ixvirenbem::pv" is a literal not held in any base field.
            bool pvExist = RhinoFunc.GetObjectsByLayers("ixvirenbem::pv", out rhinoObjects);
            if (!pvExist)
            {
                WhyIsNotValid = "未设置光伏区域的图层{ixvirenbem::pv},请检查后重试!";
                return false;
            }

            return true;


        }
    }

    /// <summary>
    /// The hot group also holds energy recipes such as this EUI one, which has no layer check.
    /// </summary>
    public class Recipe_EUI : Model_RecipeBase
    {
        public Recipe_EUI()
            : base(
                 type: RecipeType.EUI,
                 command: "ixviren_eui",
                 description: "单位面积能耗EUI"
             )
        {
            this.GroupName = hot;
        }
    }

    /// <summary>
    /// 温舒适计算PMV//OSM优化版本
    /// </summary>
    public class Recipe_PMVWarmComfort2 : Model_RecipeBase
    {

        public Recipe_PMVWarmComfort2()
            : base(
                 type: RecipeType.PMVThermalComfort2,
                 command: "ixviren_warmcomfort_pmv_osm",
                 description: "PMV热舒适2"
             )
        {
            this.GroupName = hot;
        }
    }


    /// <summary>
    /// The solar envelope recipe belongs to the light group and inherits the always-true check.
    /// </summary>
    public class Recipe_SolarEnv : Model_RecipeBase
    {
        public Recipe_SolarEnv()
            : base(
                 type: RecipeType.SolarEnvelope,
                 command: "ixviren_solar_envelope",
                 description: "日照包络"
             )
        {
            this.GroupName = light;
        }
    }

    /// <summary>
    /// 反射时长评估
    /// </summary>
    public class Recipe_SunReflection : Model_RecipeBase
    {
        public Recipe_SunReflection()
            : base(
                 type: RecipeType.SunReflection,
                 command: "ixviren_sun_reflection",
                 description: "反射时长评估"
             )
        {
            this.GroupName = light;
        }
    }

    /// <summary>
    /// 室外环境舒适度评价【UTCI模型】(热力图|全年比例)
    /// </summary>
    public class Recipe_UTCIHeatMap : Model_RecipeBase
    {
        public Recipe_UTCIHeatMap()
            : base(
                 type: RecipeType.UTCIHeatMap,
                 command: "ixviren_utci_heatmap",
                 description: "室外环境舒适度评价【UTCI模型】(热力图|全年比例)"
             )
        {
            this.GroupName = hot;
        }
    }
}
