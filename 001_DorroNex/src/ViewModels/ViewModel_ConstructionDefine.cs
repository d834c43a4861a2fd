/*
 * Keeps the state for an opaque construction editor: the material names read from a JSON file next
 * to the assembly, a working list of chosen layers, and a list of named constructions. On
 * construction it loads the material names, first writing two sample materials if the file is
 * missing. The layer commands edit SelectedMaterials, and saving copies that list into a new
 * ConstructionItem. Export and load write and read the whole Constructions list as one JSON object
 * under the user's application data folder. Every failure is reported in a message box and is
 * never rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;

namespace DorroNex.ViewModels
{
    /// <summary>
    /// 建筑构造定义ViewModel
    /// </summary>
    public partial class ViewModel_ConstructionDefine : ObservableObject
    {
        /// <summary>
        /// Holds every material name offered to the user; these are the top-level keys of
        /// MaterialsJObject, and the list is left empty when loading fails.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> materials;

        /// <summary>
        /// Holds the layers of the construction being built, in the order they were added;
        /// AddMaterial keeps each name in it at most once.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> selectedMaterials;

        /// <summary>
        /// Holds the saved constructions; export writes them in this order, and load replaces the
        /// whole contents.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ConstructionItem> constructions;

        [ObservableProperty]
        private string selectedMaterial;

        [ObservableProperty]
        private string selectedConstructionMaterial;

        [ObservableProperty]
        private ConstructionItem selectedConstruction;

        [ObservableProperty]
        private string newConstructionName;

        /// <summary>
        /// Holds the whole parsed material file, though only its property names are used here; it
        /// stays null if the file could not be read or parsed.
        /// </summary>
        [ObservableProperty]
        private JObject materialsJObject;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ViewModel_ConstructionDefine()
        {
            // 初始化数据
            LoadMaterials();
            // LoadMaterials runs first but never touches these two collections, so creating them
            // afterwards still leaves them ready before any command can run.
            Constructions = new ObservableCollection<ConstructionItem>();
            SelectedMaterials = new ObservableCollection<string>();
        }

        /// <summary>
        /// 加载材料数据
        /// </summary>
        private void LoadMaterials()
        {
            try
            {
                // 获取应用程序目录
                string appDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // 构建材料文件路径
                string materialsPath = Path.Combine(appDirectory, "Resource", "opaque_material.json");

                // 检查文件是否存在
                if (File.Exists(materialsPath))
                {
                    // 读取并解析JSON文件
                    string jsonContent = File.ReadAllText(materialsPath);
                    MaterialsJObject = JObject.Parse(jsonContent);

                    // 提取材料名称列表
                    var materialNames = MaterialsJObject.Properties().Select(p => p.Name).ToList();
                    Materials = new ObservableCollection<string>(materialNames);
                }
                else
                {
                    // 找不到文件时使用示例数据
                    CreateSampleMaterialFile(materialsPath);
                    // The recursive call is made only once the file exists, so it takes the first
                    // branch and cannot loop; if writing the sample failed, the list is set empty
                    // instead.
                    if (File.Exists(materialsPath))
                        LoadMaterials(); // 重新加载刚创建的文件
                    else
                        Materials = new ObservableCollection<string>();
                }
            }
            catch (Exception ex)
            {
                // 处理加载失败的情况
                MessageBox.Show($"加载材料数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                // A read or parse error still leaves a collection in place, so bindings see an
                // empty list rather than null.
                Materials = new ObservableCollection<string>();
            }
        }

        /// <summary>
        /// 创建示例材料文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        private void CreateSampleMaterialFile(string filePath)
        {
            // Errors are shown and swallowed here; LoadMaterials then finds the file still missing
            // and falls back to an empty list.
            try
            {
                // 确保目录存在
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                // 创建示例数据
                var sampleMaterials = new JObject
                {
                    ["1/2 in. Gypsum Board"] = new JObject
                    {
                        ["type"] = "EnergyMaterial",
                        ["identifier"] = "1/2 in. Gypsum Board",
                        ["roughness"] = "Smooth",
                        ["thickness"] = 0.0127,
                        ["conductivity"] = 0.15989299909405463,
                        ["density"] = 800.0018291911765,
                        ["specific_heat"] = 1089.2971854559414,
                        ["thermal_absorptance"] = 0.9,
                        ["solar_absorptance"] = 0.7,
                        ["visible_absorptance"] = 0.5
                    },
                    ["1/2IN Gypsum"] = new JObject
                    {
                        ["type"] = "EnergyMaterial",
                        ["identifier"] = "1/2IN Gypsum",
                        ["roughness"] = "Smooth",
                        ["thickness"] = 0.0127,
                        ["conductivity"] = 0.15989299909405608,
                        ["density"] = 784.9017946651944,
                        ["specific_heat"] = 829.4648292921422,
                        ["thermal_absorptance"] = 0.9,
                        ["solar_absorptance"] = 0.4,
                        ["visible_absorptance"] = 0.4
                    }
                };

                // 写入文件
                File.WriteAllText(filePath, sampleMaterials.ToString(Formatting.Indented));
            }
            catch (Exception ex)
            {
                MessageBox.Show($"创建示例材料文件时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 添加材料到构造中
        /// </summary>
        [RelayCommand]
        private void AddMaterial()
        {
            // Rejecting a name already present means a material forms one layer at most, so the
            // single Remove in RemoveMaterial takes it out completely.
            if (string.IsNullOrEmpty(SelectedMaterial) || SelectedMaterials.Contains(SelectedMaterial))
                return;

            // Appending makes the list order the layer order that the export later writes out.
            SelectedMaterials.Add(SelectedMaterial);
        }

        /// <summary>
        /// 从构造中移除材料
        /// </summary>
        [RelayCommand]
        private void RemoveMaterial()
        {
            if (string.IsNullOrEmpty(SelectedConstructionMaterial))
                return;

            // Remove deletes the first equal string and does nothing if the name is not in the
            // list.
            SelectedMaterials.Remove(SelectedConstructionMaterial);
        }

        /// <summary>
        /// 保存构造
        /// </summary>
        [RelayCommand]
        private void SaveConstruction()
        {
            if (string.IsNullOrEmpty(NewConstructionName))
            {
                MessageBox.Show("请输入构造名称", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Once both checks pass, the new item gets its own copy of SelectedMaterials, so later
            // layer edits leave the saved construction unchanged; names are not checked against
            // existing constructions.
            if (SelectedMaterials.Count == 0)
            {
                MessageBox.Show("请至少选择一种材料", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 创建新构造
            var newConstruction = new ConstructionItem
            {
                Name = NewConstructionName,
                Materials = new List<string>(SelectedMaterials)
            };

            // 添加到构造集合
            Constructions.Add(newConstruction);

            // 清空表单
            NewConstructionName = string.Empty;
            // 不清空选择的材料，便于创建相似构造
        }

        /// <summary>
        /// 删除构造
        /// </summary>
        [RelayCommand]
        private void DeleteConstruction()
        {
            // Removes by reference, so only the selected item goes, even if another construction
            // has the same name.
            if (SelectedConstruction == null)
                return;

            Constructions.Remove(SelectedConstruction);
        }

        /// <summary>
        /// 导出构造数据
        /// </summary>
        [RelayCommand]
        private void ExportToJson()
        {
            // Returning early keeps a previously exported file from being overwritten with an
            // empty object.
            if (Constructions.Count == 0)
            {
                MessageBox.Show("没有可导出的构造数据", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                // 创建JSON数据
                var jsonData = new JObject();
                foreach (var construction in Constructions)
                {
                    // Each entry refers to its materials by name only, in layer order; for
                    // example, a construction Wall with layers A then B becomes an object with
                    // type OpaqueConstructionAbridged, identifier Wall and materials ["A","B"].
                    var constructionObj = new JObject
                    {
                        ["type"] = "OpaqueConstructionAbridged",
                        ["identifier"] = construction.Name,
                        ["materials"] = new JArray(construction.Materials)
                    };
                    // Keying by name means two constructions that share a name produce a single
                    // entry, and the later one in the list wins.
                    jsonData[construction.Name] = constructionObj;
                }

                // 获取应用程序数据目录
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Export and load build the same folder and file name, so one reads back what the
                // other wrote; each export replaces the whole file.
                string ladybugToolsPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructions");
                
                // 确保目录存在
                Directory.CreateDirectory(ladybugToolsPath);
                
                // 构建文件路径
                string constructionsPath = Path.Combine(ladybugToolsPath, "ixviren_construction.json");

                // 写入文件
                File.WriteAllText(constructionsPath, jsonData.ToString(Formatting.Indented));
                
                // 显示结果
                MessageBox.Show($"构造数据已成功导出", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"导出数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// 加载现有构造数据
        /// </summary>
        [RelayCommand]
        private void LoadConstructions()
        {
            try
            {
                // 获取应用程序数据目录
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string ladybugToolsPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructions");
                string constructionsPath = Path.Combine(ladybugToolsPath, "ixviren_construction.json");
                
                // 检查文件是否存在
                if (!File.Exists(constructionsPath))
                {
                    MessageBox.Show("未找到构造数据文件", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                
                // 读取并解析JSON文件
                string jsonContent = File.ReadAllText(constructionsPath);
                // Parsing happens before the list is cleared, so a malformed file leaves the
                // current constructions in place.
                JObject jsonData = JObject.Parse(jsonContent);
                
                // 清空现有构造列表
                Constructions.Clear();
                
                // 添加加载的构造
                foreach (var property in jsonData.Properties())
                {
                    // The name comes from the property key, not from the identifier field; an
                    // entry without a materials array throws, and the catch below then leaves the
                    // list cleared and only partly refilled.
                    var constructionItem = new ConstructionItem
                    {
                        Name = property.Name,
                        Materials = property.Value["materials"].ToObject<List<string>>()
                    };
                    Constructions.Add(constructionItem);
                }
                
                // The count equals the number of top-level keys read, since each key becomes
                // exactly one item.
                MessageBox.Show($"成功加载 {Constructions.Count} 个构造", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"加载构造数据时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// 构造项
    /// </summary>
    public class ConstructionItem
    {
        /// <summary>
        /// 构造名称
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 材料列表
        /// </summary>
        public List<string> Materials { get; set; }
    }
}
