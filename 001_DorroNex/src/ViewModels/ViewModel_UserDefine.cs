/*
 * Drives a panel that tags selected model objects with analysis attributes, stored as user
 * strings. The selected attribute kind (SelectedStatus) decides which choice list ValueOfItems
 * builds from enums and JSON files, and which hint DescriptionOfItem shows. Building the
 * Construction list also caches six parsed JObjects, and DescriptionOfItemDetail searches those
 * for the chosen value's materials. AssignAttribute writes the chosen value under the kind's name
 * on each picked object. It then fills every attribute that is still empty with a default, and the
 * default depends on whether the object is a Brep or extrusion. Setting SelectedStatus or
 * SelectValue raises change notices for the dependent properties, so the list and hints are
 * recomputed when they are read again.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using static DorroNex.Common;


namespace DorroNex.ViewModels
{
    public partial class ViewModel_UserDefine : ObservableObject
    {
        /// <summary>
        /// Exposes every UDFItem value for binding, so the view can offer each attribute kind that
        /// SelectedStatus may take.
        /// </summary>
        public Array StatusValues => Enum.GetValues(typeof(UDFItem));


        /// <summary>
        /// Copies any sequence into a new ObservableCollection in the same order; used to turn enum
        /// name arrays into bindable lists.
        /// </summary>
        public static ObservableCollection<T> ArrayToObCollection<T>(System.Collections.Generic.IEnumerable<T> my)
        {
            var tmp = new ObservableCollection<T>();
            foreach (var t in my)
                tmp.Add(t);
            return tmp;
        }

        /// <summary>
        /// Retrieves all values for the given item
        /// </summary>
        public ObservableCollection<string> ValueOfItems
        {
            // Rebuilt on every read, so each access reads the files again; the result depends only
            // on SelectedStatus. Null is returned for the kinds typed as text (FloorInf,
            // WinwallRatio) and for any unlisted kind.
            get

            {
                switch (SelectedStatus)
                {
                    case UDFItem.Program:
                        // Names from both files are appended without removing duplicates, so a
                        // name present in both appears twice.
                        var jgjNames = JsonReader.GetConstructionNames(JsonReader.jgjjson, out _);
                        var gbNames = JsonReader.GetConstructionNames(JsonReader.gbjson, out _);
                        var programNames = new ObservableCollection<string>();
                        foreach (var name in jgjNames)
                        {
                            programNames.Add(name);
                        }
                        foreach (var name in gbNames)
                        {
                            programNames.Add(name);
                        }
                        return programNames;

                    case UDFItem.ConstructionSet:
                        var setNames = new ObservableCollection<string>();
                        // Set names come from every JSON file in the Resource/set folder beside
                        // the running assembly.
                        var setFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resource", "set");
                        if (Directory.Exists(setFolder))
                        {
                            try
                            {
                                foreach (var setFile in Directory.GetFiles(setFolder, "*.json"))
                                {
                                    try
                                    {
                                        // Each top-level property name of a file is one set name;
                                        // a name already found in an earlier file is kept only
                                        // once.
                                        var setJObject = JObject.Parse(File.ReadAllText(setFile));
                                        foreach (var property in setJObject.Properties())
                                        {
                                            if (!setNames.Contains(property.Name))
                                            {
                                                setNames.Add(property.Name);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // A file that cannot be read or parsed still contributes
                                        // its file name, without extension, as a set name.
                                        var setName = Path.GetFileNameWithoutExtension(setFile);
                                        if (!setNames.Contains(setName))
                                        {
                                            setNames.Add(setName);
                                        }
                                    }
                                }
                                // When the folder yields no names, or listing it throws, the
                                // built-in ConstructionSetType names are returned instead and the
                                // per-user file below is not read.
                                if (setNames.Count == 0)
                                {
                                    return ArrayToObCollection(Enum.GetNames(typeof(ConstructionSetType)));
                                }
                            }
                            catch (Exception)
                            {
                                return ArrayToObCollection(Enum.GetNames(typeof(ConstructionSetType)));
                            }
                        }
                        else
                        {
                            return ArrayToObCollection(Enum.GetNames(typeof(ConstructionSetType)));
                        }

                        // Names from a per-user file under the roaming application data folder are
                        // appended after the bundled ones, skipping names already present; a
                        // missing or unparsable file adds nothing.
                        var userSetFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            "ladybug_tools", "standards", "constructionsets", "ixviren_constructionset.json");
                        if (File.Exists(userSetFile))
                        {
                            try
                            {
                                var userSetJObject = JObject.Parse(File.ReadAllText(userSetFile));
                                foreach (var property in userSetJObject.Properties())
                                {
                                    if (!setNames.Contains(property.Name))
                                    {
                                        setNames.Add(property.Name);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        return setNames;

                    case UDFItem.FloorInf:
                        // FloorInf is typed by hand in the syntax described by DescriptionOfItem,
                        // so no list is offered.
                        return null;

                    case UDFItem.UwgBuildingType:
                        return ArrayToObCollection(Enum.GetNames(typeof(UWGBuildingType)));

                    case UDFItem.WinwallRatio:
                        // Window-to-wall ratios are also typed by hand, as four comma-separated
                        // numbers.
                        return null;

                    case UDFItem.Modifiers:
                        // Built-in ModifiersType names come first, then names read from every file
                        // in the user's standards modifiers folder, when it exists, each added only
                        // if not already listed.
                        var modifiers = ArrayToObCollection(Enum.GetNames(typeof(ModifiersType)));
                        var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        var modifiersFolder = Path.Combine(appData, "ladybug_tools", "standards", "modifiers");
                        var modifierNames = new List<string>();
                        foreach (var filePath in Directory.Exists(modifiersFolder) ? Directory.GetFiles(modifiersFolder) : Array.Empty<string>())
                        {
                            modifierNames.AddRange(JsonReader.GetModifiersNames(filePath, out _));
                        }
                        foreach (var name in modifierNames)
                        {
                            if (!modifiers.Contains(name))
                                modifiers.Add(name);
                        }
                        return modifiers;

                    case UDFItem.ModifiersSet:
                        return ArrayToObCollection(Enum.GetNames(typeof(ModifiersSetType)));

                    case UDFItem.FaceType:
                        return ArrayToObCollection(Enum.GetNames(typeof(FaceType)));

                    case UDFItem.Construction:
                        // Each call returns the construction names of one file and also hands back
                        // the parsed JObject, which is kept for the materials lookup.
                        var opaqueNames = JsonReader.GetConstructionNames(JsonReader.opaqueconstructionfile, out var opaqueJObject);
                        var windowNames = JsonReader.GetConstructionNames(JsonReader.windowconstructionfile, out var windowJObject);
                        var names09J9083 =
                            JsonReader.GetConstructionNames(JsonReader._09J9083constructionfile, out var _09J908JObject);
                        var risnNames =
                            JsonReader.GetConstructionNames(JsonReader.RISNconstructionfile, out var risnJObject);
                        var ixvirenNames =
                          JsonReader.GetConstructionNames(JsonReader.ixvirenconstructionfile, out var ixvirenJObject);
                        var ixvirenRevisedNames =
                           JsonReader.GetConstructionNames(JsonReader.ixvirenrevisedconstructionfile, out var ixvirenRevisedJObject);

                        var constructionNames = new ObservableCollection<string>();
                        // Names are appended without de-duplication, in the order opaque, window,
                        // RISN, 09J9083, then the two remaining sources; a null result from either
                        // of the last two adds nothing.
                        foreach (var name in opaqueNames)
                        {
                            constructionNames.Add(name);
                        }
                        foreach (var name in windowNames)
                        {
                            constructionNames.Add(name);
                        }
                        foreach (var name in risnNames)
                        {
                            constructionNames.Add(name);
                        }
                        foreach (var name in names09J9083)
                        {
                            constructionNames.Add(name);
                        }
                        if (ixvirenNames != null)
                        {
                            foreach (var name in ixvirenNames)
                            {
                                constructionNames.Add(name);
                            }
                        }
                        if (ixvirenRevisedNames != null)
                        {
                            foreach (var name in ixvirenRevisedNames)
                            {
                                constructionNames.Add(name);
                            }
                        }

                        // Caching the parsed objects here is what lets DescriptionOfItemDetail
                        // find materials; until the Construction list has been read once, these
                        // properties stay null.
                        OpaqueConstructionJObject = opaqueJObject;
                        WindowConstructionJObject = windowJObject;
                        _09J908ConstructionJObject = _09J908JObject;
                        RISNConstructionJObject = risnJObject;
                        IxvirenConstructionJObject = ixvirenJObject;
                        IxvirenRevisedConstructionJObject = ixvirenRevisedJObject;

                        return constructionNames;

                    default:
                        return null;
                }
            }
        }
        /// <summary>
        ///  Opaque Construction
        /// </summary>
        public JObject OpaqueConstructionJObject { get; set; }

        /// <summary>
        ///  Window Construction
        /// </summary>
        public JObject WindowConstructionJObject { get; set; }

        /// <summary>
        /// 09J9083 Construction
        /// </summary>
        public JObject _09J908ConstructionJObject { get; set; }

        /// <summary>
        /// RISN650-2007 Construction
        /// </summary>
        public JObject RISNConstructionJObject { get; set; }

        /// <summary>
        /// Ixviren Construction
        /// </summary>
        public JObject IxvirenConstructionJObject { get; set; }

        /// <summary>
        /// Ixviren Revised Construction
        /// </summary>
        public JObject IxvirenRevisedConstructionJObject { get; set; }

        public string DescriptionOfItemDetail
        {
            get
            {
                // Returns empty until the construction JObjects have been cached by reading
                // ValueOfItems with Construction selected. The user's two exported libraries may
                // not exist, as ValueOfItems allows, so they are searched only when present.
                if (OpaqueConstructionJObject == null || WindowConstructionJObject == null ||
                    _09J908ConstructionJObject == null || RISNConstructionJObject == null)
                {
                    return string.Empty;
                }
                // Sources are searched in a fixed order and the first holding the selected name
                // wins, returning its materials entry as JSON text; a name present in both the
                // opaque and window files therefore shows the opaque materials.
                if (OpaqueConstructionJObject.TryGetValue(this.SelectValue, out var res))
                    return res["materials"].ToString();
                if (WindowConstructionJObject.TryGetValue(this.SelectValue, out var res2))
                    return res2["materials"].ToString();
                if (_09J908ConstructionJObject.TryGetValue(this.SelectValue, out var res3))
                    return res3["materials"].ToString();
                if (RISNConstructionJObject.TryGetValue(this.SelectValue, out var res4))
                    return res4["materials"].ToString();
                if (IxvirenConstructionJObject != null && IxvirenConstructionJObject.TryGetValue(this.SelectValue, out var res5))
                    return res5["materials"].ToString();
                if (IxvirenRevisedConstructionJObject != null && IxvirenRevisedConstructionJObject.TryGetValue(this.SelectValue, out var res6))
                    return res6["materials"].ToString();
                return string.Empty;
            }
        }

        public string DescriptionOfItem
        {
            get
            {
                // Returns a hint text for the selected kind; UwgBuildingType has no hint and
                // breaks out to the empty string below.
                switch (SelectedStatus)
                {
                    case UDFItem.Program:
                        return "说明：请选择建筑功能（能耗分析）";
                    case UDFItem.ConstructionSet:
                        return "说明：请选择构造集（能耗分析）";

                    case UDFItem.FloorInf:
                        // The FloorInf syntax is count@height, with a bare @height covering all
                        // remaining floors: ["1@5", "2@4", "@3"] gives a 5-unit first floor, two
                        // 4-unit floors, then 3-unit floors for the rest.
                        return "说明：以\"2@4\"为例，该输入表示生成2个高度为4单位的楼层。若仅输入\"@3\"，则所有楼层高度均设置为3单位。通过顺序排列此类文本字符串，可实现楼层的相应划分。例如，序列[\"1@5\", \"2@4\", \"@3\"]将产生：首层高度5单位，随后两层各4单位，其余所有楼层保持3单位高度。";

                    case UDFItem.UwgBuildingType:
                        break;

                    case UDFItem.WinwallRatio:
                        // Ratios are given per orientation in the order n,e,s,w, e.g.
                        // 0.6,0.5,0.3,0.4.
                        return "说明：窗墙比输入格式为：n,e,s,w  例:0.6,0.5,0.3,0.4";

                    case UDFItem.Modifiers:
                        return "说明：请选择光照分析用材质";

                    case UDFItem.ModifiersSet:
                        return "说明：请选择光照分析用材质集";

                    case UDFItem.FaceType:
                        return "说明：请指定Face的类型";

                    case UDFItem.Construction:
                        return "说明：请选择构造（能耗分析）";

                }
                return string.Empty;
            }
        }


        /// <summary>
        /// Generates AssignAttributeCommand for binding. Stops with a console message when no value
        /// is chosen, otherwise tags each picked object and commits it.
        /// </summary>
        [RelayCommand]
        public void AssignAttribute()
        {
            if (string.IsNullOrEmpty(SelectValue))
            {
                RhinoApp.WriteLine("值为空，请设置后重试！");
                return;
            }

            // 获取用户选中的对象
            ObjRef[] selectedObjects = null;

            // 先尝试获取当前选中的对象
            GetObject go = new GetObject();
            // Pre-selected objects are accepted, and GetMultiple(0, 0) lets the user pick any
            // number; the method continues only if at least one object results.
            go.SetCommandPrompt("Using pre-selected objects");
            go.EnablePreSelect(true, true);
            go.GetMultiple(0, 0);
            if (go.ObjectCount > 0)
            {
                selectedObjects = go.Objects();
            }

            // 如果没有预选择对象，则提示用户选择对象
            if (selectedObjects == null || selectedObjects.Length == 0)
            {
                RhinoApp.WriteLine("Please select objects in Rhino or use the Select Objects button.",
                    "No Objects Selected");
                return;
            }

            // 为选中的对象添加属性
            foreach (var objRef in selectedObjects)
            {
                if (objRef == null) continue;
                // Starts from the chosen text; only Modifiers and ModifiersSet translate it before
                // it is stored.
                var storedValue = SelectValue.ToString();
                switch (this.SelectedStatus)
                {
                    case UDFItem.Program:
                        break;
                    case UDFItem.ConstructionSet:
                        break;
                    case UDFItem.FloorInf:
                        break;
                    case UDFItem.UwgBuildingType:
                        break;
                    case UDFItem.WinwallRatio:
                        break;
                    case UDFItem.Modifiers:
                        // A case-insensitive match to a ModifiersType name is stored as the name
                        // GetModifiersName gives for that enum value; any other text, such as a
                        // name read from a user modifiers file, is stored unchanged.
                        if (Enum.TryParse(typeof(ModifiersType), SelectValue.ToString(), true, out object modifier))
                        {
                            storedValue = Common.GetModifiersName((ModifiersType)modifier);
                        }

                        break;
                    case UDFItem.ModifiersSet:
                        // ModifiersSet choices are listed as ModifiersSetType names, so the text
                        // is parsed back to the enum and mapped through GetModifiersSetName.
                        storedValue = Common.GetModifiersSetName((ModifiersSetType)Enum.Parse(typeof(ModifiersSetType), storedValue));

                        break;
                    case UDFItem.Construction:
                        break;
                    default:
                        break;
                }
                // The key is the kind's enum name, so an object holds at most one value per kind
                // and a new assignment replaces the old one.
                objRef.Object().Attributes.SetUserString(SelectedStatus.ToString(), storedValue);

                // Set only for Brep and Extrusion geometry; every other object type leaves it
                // false, which selects the other default group below.
                bool isBrepOrExtrusion = false;

                // 获取对象的几何类型

                switch (objRef.Geometry().ObjectType)
                {
                    case ObjectType.None:
                        break;
                    case ObjectType.Point:
                        break;
                    case ObjectType.PointSet:
                        break;
                    case ObjectType.Curve:
                        break;
                    case ObjectType.Surface:
                        break;
                    case ObjectType.Brep:
                        isBrepOrExtrusion = true;
                        break;
                    case ObjectType.Mesh:
                        break;
                    case ObjectType.Light:
                        break;
                    case ObjectType.Annotation:
                        break;
                    case ObjectType.InstanceDefinition:
                        break;
                    case ObjectType.InstanceReference:
                        break;
                    case ObjectType.TextDot:
                        break;
                    case ObjectType.Detail:
                        break;
                    case ObjectType.Hatch:
                        break;
                    case ObjectType.ClipPlane:
                        break;
                    case ObjectType.Extrusion:
                        isBrepOrExtrusion = true;
                        break;
                    case ObjectType.AnyObject:
                        break;
                    default:
                        break;
                }

                // 根据对象几何类型添加对应属性
                foreach (string type in Enum.GetNames(typeof(UDFItem)))
                {
                    // Only kinds still empty on the object get a default, so the value just
                    // written is never replaced. Breps and extrusions get Program,
                    // ConstructionSet, FloorInf, UwgBuildingType, WinwallRatio and ModifiersSet
                    // defaults; other objects get Modifiers, FaceType and Construction defaults.
                    // For example, tagging a plain surface with FaceType keeps the chosen FaceType
                    // and adds the default Modifiers and Construction.
                    if (string.IsNullOrEmpty(objRef.Object().Attributes.GetUserString(type)))
                    {
                        switch ((UDFItem)Enum.Parse(typeof(UDFItem), type))
                        {
                            case UDFItem.Program:
                                if (isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "1980_2004::LargeOffice::OpenOffice");
                                break;
                            case UDFItem.ConstructionSet:
                                if (isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "2004::ClimateZone5::Metal Building");
                                break;
                            case UDFItem.FloorInf:
                                if (isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "@3.3");
                                break;
                            case UDFItem.UwgBuildingType:
                                if (isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "LargeOffice");
                                break;
                            case UDFItem.WinwallRatio:
                                if (isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "0.2,0.2,0.2,0.2");
                                break;
                            case UDFItem.Modifiers:
                                if (!isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "generic_wall_0.50");
                                break;
                            case UDFItem.ModifiersSet:
                                if (isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "Generic_Exterior_Solar_Modifier_Set");
                                break;
                            case UDFItem.FaceType:
                                if (!isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "AirBoundary");
                                break;
                            case UDFItem.Construction:
                                if (!isBrepOrExtrusion)
                                    objRef.Object().Attributes.SetUserString(type, "Generic Exterior Wall");
                                break;
                            default:
                                break;
                        }
                    }

                }
                // Pushes the edited attributes back into the document so the new user strings
                // apply to the object.
                objRef.Object().CommitChanges();
            }

            // 刷新视图
            RhinoDoc.ActiveDoc.Views.Redraw();

            // The count covers all picked objects, including any null references skipped in the
            // loop.
            RhinoApp.WriteLine($"已为{selectedObjects.Count()}个对象添加属性：{this.SelectedStatus} = {this.SelectValue}");
        }

        /// <summary>
        /// Changing the kind raises notifications for ValueOfItems and DescriptionOfItem so the
        /// view reads the new list and hint.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ValueOfItems))]
        [NotifyPropertyChangedFor(nameof(DescriptionOfItem))]
        private UDFItem _selectedStatus;

        /// <summary>
        /// Changing the chosen value refreshes DescriptionOfItemDetail, which looks that name up in
        /// the cached construction objects.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(DescriptionOfItemDetail))]
        private string selectValue;

        /// <summary>
        /// Echoes each newly selected kind to the command line.
        /// </summary>
        partial void OnSelectedStatusChanged(UDFItem value)
        {
            RhinoApp.WriteLine(value.ToString());
        }
    }
}
