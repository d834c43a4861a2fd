/*
 * Loads a bundled JSON file of construction build-ups, lists its top-level keys as construction
 * names, and, when a name is selected, parses that entry's materials array into editable material
 * items. Saving captures the current material list under a name the user enters and adds it to an
 * in-memory collection of revised constructions. The export command writes that collection, with
 * the file's constructions never loaded, as one JSON object, keyed by name and shaped like the
 * source file, into a construction folder under the user's roaming application data. The load
 * command reads that same fixed file back and replaces the collection. The source object, the
 * selected materials and the revised collection are state shared by the selection handler and all
 * commands.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace DorroNex.ViewModels
{
    /// <summary>
    /// 修改构造窗口的ViewModel
    /// </summary>
    public partial class ViewModel_ReviseConstructionDefine : ObservableObject
    {
        #region 属性
        /// <summary>
        /// 构造名称列表
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> constructionNames;

        /// <summary>
        /// 修改后的构造集合
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<RevisedConstructionItem> revisedConstructions;

        /// <summary>
        /// 选中的构造名称
        /// </summary>
        [ObservableProperty]
        private string selectedConstructionName;

        /// <summary>
        /// 选中的修改后构造
        /// </summary>
        [ObservableProperty]
        private RevisedConstructionItem selectedRevisedConstruction;

        /// <summary>
        /// 新构造名称
        /// </summary>
        [ObservableProperty]
        private string newConstructionName;

        /// <summary>
        /// 构造JSON数据
        /// </summary>
        [ObservableProperty]
        private JObject constructionJObject;

        /// <summary>
        /// 选中构造的JSON数据
        /// </summary>
        [ObservableProperty]
        private JObject selectedConstructionData;

        /// <summary>
        /// 选中构造的材料列表
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<MaterialItem> selectedMaterials;

        /// <summary>
        /// 选中的材料
        /// </summary>
        [ObservableProperty]
        private MaterialItem selectedMaterial;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public ViewModel_ReviseConstructionDefine()
        {
            // The standard file is read first; it only sets the source object and the name list,
            // so it does not depend on the revised collection created next.
            LoadConstructions();
            // Every command uses this collection without a null check, so it has to exist before
            // any command can run.
            RevisedConstructions = new ObservableCollection<RevisedConstructionItem>();
        }

      
        /// <summary>
        /// 加载构造数据
        /// </summary>
        private void LoadConstructions()
        {
            // Any failure while reading or parsing is shown to the user and leaves an empty name
            // list, so the constructor does not throw and the list binding always gets a
            // collection.
            try
            {
                // 加载本地资源文件
                string pluginPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The file is looked up in a Resource folder beside the running assembly, so it
                // has to be deployed next to the plug-in DLL.
                string resourcePath = Path.Combine(pluginPath, "Resource", "09J908-3.json");
                
                if (File.Exists(resourcePath))
                {
                    string jsonContent = File.ReadAllText(resourcePath);
                    // The whole parsed object is kept because the selection handler later looks up
                    // entries in it by name; while it is null, selecting does nothing.
                    ConstructionJObject = JObject.Parse(jsonContent);

                    // 从09J908-3.json提取构造名称
                    var names = ConstructionJObject.Properties()
                        .Select(p => p.Name)
                        .ToList();
                    // Each top-level property is one construction. The names keep the file's
                    // order, and JSON object keys are unique, so the list holds no duplicates.
                    ConstructionNames = new ObservableCollection<string>(names);
                }
                else
                {
                    MessageBox.Show("未找到09J908-3.json文件", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    // With no file the list is empty and the source object stays null, which makes
                    // the selection handler skip all of its work.
                    ConstructionNames = new ObservableCollection<string>();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"加载构造数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                ConstructionNames = new ObservableCollection<string>();
            }
        }

        // 当选择构造名称变化时
        partial void OnSelectedConstructionNameChanged(string value)
        {
            // Runs from the toolkit's generated setter after the selected name changes. An empty
            // name or a missing source object does nothing, so the previous materials stay on
            // screen.
            if (!string.IsNullOrEmpty(value) && ConstructionJObject != null)
            {
                try
                {
                    // The as-cast gives null both for an unknown name and for an entry that is not
                    // a JSON object; in both cases the materials list below is not replaced.
                    SelectedConstructionData = ConstructionJObject[value] as JObject;
                    
                    if (SelectedConstructionData != null)
                    {
                        // 解析构造中的材料
                        JArray materialsArray = SelectedConstructionData["materials"] as JArray;
                        // A new collection is assigned rather than clearing the old one, so the
                        // view is notified through the property change.
                        SelectedMaterials = new ObservableCollection<MaterialItem>();

                        // An entry without a materials array leaves this list empty, which the
                        // save command then refuses.
                        if (materialsArray != null)
                        {
                            foreach (JToken material in materialsArray)
                            {
                                // A missing key gives null, so the fallback "0" is parsed and the
                                // value becomes 0; for example, an entry with no density key gets
                                // Density 0. Numbers are parsed with the current culture's format,
                                // and absent text fields stay null.
                                MaterialItem materialItem = new MaterialItem
                                {
                                    Display_name = material["display_name"]?.ToString(),
                                    Type = material["type"]?.ToString(),
                                    Identifier = material["identifier"]?.ToString(),
                                    Conductivity = Convert.ToDouble(material["conductivity"]?.ToString() ?? "0"),
                                    Specific_heat = Convert.ToDouble(material["specific_heat"]?.ToString() ?? "0"),
                                    Density = Convert.ToDouble(material["density"]?.ToString() ?? "0"),
                                    Thermal_absorptance = Convert.ToDouble(material["thermal_absorptance"]?.ToString() ?? "0"),
                                    Thickness = Convert.ToDouble(material["thickness"]?.ToString() ?? "0"),
                                    Solar_absorptance = Convert.ToDouble(material["solar_absorptance"]?.ToString() ?? "0"),
                                    Visible_absorptance = Convert.ToDouble(material["visible_absorptance"]?.ToString() ?? "0"),
                                    Roughness = material["roughness"]?.ToString()
                                };
                                
                                // 保存原始值
                                materialItem.SaveOriginalValues();
                                
                                // SaveOriginalValues has already run on the item, while its values
                                // still match the file, before it is listed.
                                SelectedMaterials.Add(materialItem);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error stops the loop part-way, so the list may keep only the materials
                    // read before the failing one.
                    MessageBox.Show($"解析构造数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// 保存修改后的构造命令
        /// </summary>
        [RelayCommand]
        private void SaveRevisedConstruction()
        {
            // Both checks run before anything is created, so a rejected save leaves the revised
            // collection unchanged.
            if (string.IsNullOrEmpty(NewConstructionName))
            {
                MessageBox.Show("请输入构造名称", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Covers both the case where nothing has been selected yet (null) and the case where
            // the selected entry had no materials.
            if (SelectedMaterials == null || SelectedMaterials.Count == 0)
            {
                MessageBox.Show("没有可保存的材料数据", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 创建新的修改后构造对象
            RevisedConstructionItem revisedConstruction = new RevisedConstructionItem
            {
                Name = NewConstructionName,
                Type = "OpaqueConstruction",
                Identifier = NewConstructionName,
                // Each material is copied, so edits made after the save leave the saved
                // construction as it was.
                Materials = SelectedMaterials.Select(m => new MaterialItem
                {
                    Display_name = m.Display_name,
                    Type = m.Type,
                    Identifier = m.Identifier,
                    Conductivity = m.Conductivity,
                    Specific_heat = m.Specific_heat,
                    Density = m.Density,
                    Thermal_absorptance = m.Thermal_absorptance,
                    Thickness = m.Thickness,
                    Solar_absorptance = m.Solar_absorptance,
                    Visible_absorptance = m.Visible_absorptance,
                    Roughness = m.Roughness
                }).ToList()
            };

            // 添加到修改后的构造集合
            RevisedConstructions.Add(revisedConstruction);

            // 清空输入
            NewConstructionName = string.Empty;

            // The new item uses the entered text as both name and identifier, and its type is
            // always "OpaqueConstruction". Names are not checked against existing entries, so two
            // saves under one name both stay in the collection.
            MessageBox.Show("构造已保存", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 删除修改后的构造命令
        /// </summary>
        [RelayCommand]
        private void DeleteRevisedConstruction()
        {
            // With nothing selected, the command does nothing and shows no message.
            if (SelectedRevisedConstruction != null)
            {
                // RevisedConstructionItem does not override Equals, so this removes the selected
                // instance only, even when another item has the same name.
                RevisedConstructions.Remove(SelectedRevisedConstruction);
                MessageBox.Show("构造已删除", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Constructions of the exported file that were never loaded into the collection, read by
        /// the first export and written again by every export, so an export made without loading
        /// first loses none of them. A load that reads the whole file empties it.
        /// </summary>
        private JObject unloadedConstructions;

        /// <summary>
        /// 导出JSON数据命令
        /// </summary>
        [RelayCommand]
        private void ExportToJson()
        {
            // An empty collection is rejected, so an existing export file is never overwritten
            // with an empty object.
            if (RevisedConstructions.Count == 0)
            {
                MessageBox.Show("没有可导出的构造数据", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                // 构建与原始09J908-3.json相同格式的JObject
                JObject resultJson = new JObject();

                // Each construction becomes one property keyed by its Name, and the indexer
                // assignment replaces an earlier one; with two items named "W1", only the later
                // one is written.
                foreach (RevisedConstructionItem construction in RevisedConstructions)
                {
                    // The name is written both as the key and as display_name, and the load
                    // command takes the name from the key, so an export followed by a load keeps
                    // it.
                    JObject constructionJson = new JObject
                    {
                        ["display_name"] = construction.Name,
                        ["type"] = construction.Type,
                        ["identifier"] = construction.Identifier
                    };

                    // 添加材料数组
                    JArray materialsArray = new JArray();
                    foreach (MaterialItem material in construction.Materials)
                    {
                        // Numbers are written as JSON numbers from the stored doubles, and null
                        // text fields become JSON null values.
                        JObject materialJson = new JObject
                        {
                            ["conductivity"] = material.Conductivity,
                            ["specific_heat"] = material.Specific_heat,
                            ["density"] = material.Density,
                            ["thermal_absorptance"] = material.Thermal_absorptance,
                            ["thickness"] = material.Thickness,
                            ["solar_absorptance"] = material.Solar_absorptance,
                            ["visible_absorptance"] = material.Visible_absorptance,
                            ["display_name"] = material.Display_name,
                            ["roughness"] = material.Roughness,
                            ["type"] = material.Type,
                            ["identifier"] = material.Identifier
                        };

                        materialsArray.Add(materialJson);
                    }

                    // The array is attached after the loop, so a construction with no materials
                    // still gets an empty array.
                    constructionJson["materials"] = materialsArray;

                    // 将构造添加到结果JSON
                    resultJson[construction.Name] = constructionJson;
                }

                // 保存到文件
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Builds %AppData%\ladybug_tools\standards\constructions, the same folder the load
                // command reads; both commands must keep building the same path.
                string constructionsPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructions");
                
                // 确保目录存在
                Directory.CreateDirectory(constructionsPath);
                
                // A single fixed file name is used, so each export replaces the whole previous
                // file with the current collection and the file's constructions never loaded.
                string filePath = Path.Combine(constructionsPath, "ixviren_revisedconstruction.json");
                unloadedConstructions ??= File.Exists(filePath) ? JObject.Parse(File.ReadAllText(filePath)) : new JObject();
                foreach (JProperty earlier in unloadedConstructions.Properties())
                {
                    if (resultJson[earlier.Name] == null) resultJson[earlier.Name] = earlier.Value.DeepClone();
                }
                // Failures here or in creating the folder are caught below and reported, and the
                // in-memory collection is left as it was.
                File.WriteAllText(filePath, resultJson.ToString(Formatting.Indented));
                
                MessageBox.Show("修改后的构造数据已成功导出", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"导出数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 加载修改后的构造数据命令
        /// </summary>
        [RelayCommand]
        private void LoadRevisedConstructions()
        {
            try
            {
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string constructionsPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructions");
                // This must match the path built by the export command, or a later load will not
                // find the exported file.
                string filePath = Path.Combine(constructionsPath, "ixviren_revisedconstruction.json");

                // A missing file only informs the user and keeps the current collection.
                if (!File.Exists(filePath))
                {
                    MessageBox.Show("未找到修改后的构造数据文件", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                string jsonContent = File.ReadAllText(filePath);
                // Parsing happens before the collection is cleared, so a malformed file leaves the
                // existing revised constructions untouched.
                JObject resultJson = JObject.Parse(jsonContent);

                // 清空当前的修改后构造集合
                RevisedConstructions.Clear();

                // 遍历所有构造
                foreach (JProperty property in resultJson.Properties())
                {
                    // Each top-level property is one construction. Its key becomes Name, and the
                    // display_name stored in the file is not read.
                    JObject constructionJson = property.Value as JObject;
                    JArray materialsArray = constructionJson["materials"] as JArray;

                    // 创建材料列表
                    List<MaterialItem> materials = new List<MaterialItem>();
                    if (materialsArray != null)
                    {
                        // Uses the same per-material parsing as the selection handler: 0 for
                        // absent numeric keys and null for absent text.
                        foreach (JToken materialToken in materialsArray)
                        {
                            MaterialItem material = new MaterialItem
                            {
                                Display_name = materialToken["display_name"]?.ToString(),
                                Type = materialToken["type"]?.ToString(),
                                Identifier = materialToken["identifier"]?.ToString(),
                                Conductivity = Convert.ToDouble(materialToken["conductivity"]?.ToString() ?? "0"),
                                Specific_heat = Convert.ToDouble(materialToken["specific_heat"]?.ToString() ?? "0"),
                                Density = Convert.ToDouble(materialToken["density"]?.ToString() ?? "0"),
                                Thermal_absorptance = Convert.ToDouble(materialToken["thermal_absorptance"]?.ToString() ?? "0"),
                                Thickness = Convert.ToDouble(materialToken["thickness"]?.ToString() ?? "0"),
                                Solar_absorptance = Convert.ToDouble(materialToken["solar_absorptance"]?.ToString() ?? "0"),
                                Visible_absorptance = Convert.ToDouble(materialToken["visible_absorptance"]?.ToString() ?? "0"),
                                Roughness = materialToken["roughness"]?.ToString()
                            };
                            
                            // 保存原始值
                            material.SaveOriginalValues();
                            
                            materials.Add(material);
                        }
                    }

                    // 创建构造对象并添加到列表中
                    RevisedConstructionItem revisedConstruction = new RevisedConstructionItem
                    {
                        Name = property.Name,
                        Type = constructionJson["type"]?.ToString(),
                        Identifier = constructionJson["identifier"]?.ToString(),
                        Materials = materials
                    };

                    // If an error occurs part-way through, the items added so far stay in the
                    // cleared collection and the success message below is not shown.
                    RevisedConstructions.Add(revisedConstruction);
                }

                unloadedConstructions = new JObject();
                // The count covers exactly the constructions in the file, because the collection
                // was cleared before the loop.
                MessageBox.Show($"成功加载 {RevisedConstructions.Count} 个修改后的构造", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Read, parse and conversion errors all end here; the user sees only the exception
                // message.
                MessageBox.Show($"加载修改后的构造数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// 修改后的构造项
    /// </summary>
    public class RevisedConstructionItem
    {
        /// <summary>
        /// 构造名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 标识符
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// 材料列表
        /// </summary>
        public List<MaterialItem> Materials { get; set; }
    }
}
