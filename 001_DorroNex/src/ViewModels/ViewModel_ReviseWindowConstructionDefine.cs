/*
 * Drives a window-construction editing view. On creation it lists the top-level keys of a
 * standards JSON file bundled beside the assembly, and picking a name reloads that entry's glazing
 * materials. Commands copy those materials into named revised constructions, delete them, export
 * them to a JSON file under the user's roaming application data, and reload them from that file.
 * SelectedWindowMaterials is the shared buffer between selection and saving, while
 * RevisedWindowConstructions is the list that export writes and load replaces. The
 * observable-property attributes generate the public properties used here, and the generated
 * change hook triggers material loading.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorroNex.ViewModels
{
    /// <summary>
    /// 修改窗体构造定义的ViewModel类
    /// </summary>
    public partial class ViewModel_ReviseWindowConstructionDefine : ObservableObject
    {
        /// <summary>
        /// Filled once from the standard file's top-level property names; selecting one of them
        /// runs OnSelectedWindowConstructionNameChanged.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> windowConstructionNames;

        [ObservableProperty]
        private string selectedWindowConstructionName;

        /// <summary>
        /// Holds the materials of the current standard construction; SaveRevisedWindowConstruction
        /// copies from it, so it must be filled before saving.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<WindowMaterialItem> selectedWindowMaterials;

        [ObservableProperty]
        private WindowMaterialItem selectedWindowMaterial;

        /// <summary>
        /// Revised constructions kept in memory; SaveRevisedWindowConstruction keeps their names
        /// unique, and export keys each entry by its name.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<RevisedWindowConstructionItem> revisedWindowConstructions;

        [ObservableProperty]
        private RevisedWindowConstructionItem selectedRevisedWindowConstruction;

        [ObservableProperty]
        private string newWindowConstructionName;

        /// <summary>
        /// The collections are created before LoadWindowConstructions runs, because it adds to
        /// WindowConstructionNames. Setting SelectedWindowConstructionName to empty goes through
        /// the generated setter, and the change hook ignores empty values, so no file read happens
        /// here.
        /// </summary>
        public ViewModel_ReviseWindowConstructionDefine()
        {
            WindowConstructionNames = new ObservableCollection<string>();
            SelectedWindowMaterials = new ObservableCollection<WindowMaterialItem>();
            RevisedWindowConstructions = new ObservableCollection<RevisedWindowConstructionItem>();
            SelectedWindowConstructionName = string.Empty;
            NewWindowConstructionName = string.Empty;
            
            LoadWindowConstructions();
        }

        /// <summary>
        /// Reads the standard file from the Resource folder next to the executing assembly and adds
        /// every top-level key as a selectable name; if the file is absent the list stays empty and
        /// no message is shown.
        /// </summary>
        private void LoadWindowConstructions()
        {
            string assemblyLocation = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string jsonFilePath = Path.Combine(assemblyLocation, "Resource", "RISN-TG013-2012.json");
            
            if (File.Exists(jsonFilePath))
            {
                string jsonContent = File.ReadAllText(jsonFilePath);
                // Only the property names are used here; the construction bodies are parsed again
                // on each selection.
                JObject jsonObject = JObject.Parse(jsonContent);

                foreach (var property in jsonObject.Properties())
                {
                    WindowConstructionNames.Add(property.Name);
                }
            }
        }

        /// <summary>
        /// Copies the current materials into a new revised construction whose name and identifier
        /// both come from NewWindowConstructionName. Saving is refused with a warning when the name
        /// is null or empty, when no materials are loaded, or when a revised construction with
        /// exactly the same name already exists (case-sensitive string equality).
        /// </summary>
        [RelayCommand]
        private void SaveRevisedWindowConstruction()
        {
            if (string.IsNullOrEmpty(NewWindowConstructionName) || SelectedWindowMaterials.Count == 0)
            {
                System.Windows.MessageBox.Show("请输入构造名称并确保有材料数据", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            if (RevisedWindowConstructions.Any(c => c.Name == NewWindowConstructionName))
            {
                System.Windows.MessageBox.Show("已存在相同名称的构造", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            var newConstruction = new RevisedWindowConstructionItem
            {
                Name = NewWindowConstructionName,
                Type = "WindowConstruction",
                Identifier = NewWindowConstructionName
            };

            // Each material is copied into a new WindowMaterialItem, so later edits to the
            // selected items, or a reselection that clears them, do not change the saved
            // construction.
            foreach (var material in SelectedWindowMaterials)
            {
                newConstruction.Materials.Add(new WindowMaterialItem
                {
                    Display_name = material.Display_name,
                    Identifier = material.Identifier,
                    Type = material.Type,
                    Shgc = material.Shgc,
                    Vt = material.Vt,
                    U_factor = material.U_factor
                });
            }

            RevisedWindowConstructions.Add(newConstruction);
            // Because the name is cleared, pressing save again at once fails the empty-name check
            // until a new name is entered.
            NewWindowConstructionName = string.Empty;
            System.Windows.MessageBox.Show("构造保存成功", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Removes the construction currently selected in the revised list; with no selection it
        /// only warns. The change stays in memory until ExportWindowToJson writes the file again.
        /// </summary>
        [RelayCommand]
        private void DeleteRevisedWindowConstruction()
        {
            if (SelectedRevisedWindowConstruction != null)
            {
                RevisedWindowConstructions.Remove(SelectedRevisedWindowConstruction);
                System.Windows.MessageBox.Show("构造删除成功", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show("请先选择要删除的构造", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Constructions of the exported file that were never loaded into the list, read by the
        /// first export and written again by every export, so an export made without loading
        /// first loses none of them. A load that reads the whole file empties it.
        /// </summary>
        private JObject unloadedWindowConstructions;

        /// <summary>
        /// Builds one JSON object keyed by construction name. Each value carries display_name,
        /// type, identifier and a materials array with shgc, vt and u_factor; the file's
        /// constructions that were never loaded are kept. The target file is then overwritten with
        /// indented text, and any exception while building or writing is caught and shown as an
        /// error message.
        /// </summary>
        [RelayCommand]
        private void ExportWindowToJson()
        {
            if (RevisedWindowConstructions.Count == 0)
            {
                System.Windows.MessageBox.Show("没有可导出的构造数据", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            try
            {
                JObject jsonObject = new JObject();

                foreach (var construction in RevisedWindowConstructions)
                {
                    JObject constructionObject = new JObject();
                    constructionObject["display_name"] = construction.Name;
                    constructionObject["type"] = construction.Type;
                    constructionObject["identifier"] = construction.Identifier;

                    JArray materialsArray = new JArray();
                    foreach (var material in construction.Materials)
                    {
                        JObject materialObject = new JObject();
                        materialObject["display_name"] = material.Display_name;
                        materialObject["identifier"] = material.Identifier;
                        materialObject["type"] = material.Type;
                        materialObject["shgc"] = material.Shgc;
                        materialObject["vt"] = material.Vt;
                        materialObject["u_factor"] = material.U_factor;
                        materialsArray.Add(materialObject);
                    }

                    constructionObject["materials"] = materialsArray;
                    // Keying by Name relies on the uniqueness enforced at save time; a repeated
                    // name would replace the earlier entry.
                    jsonObject[construction.Name] = constructionObject;
                }

                // 将 JSON 导出到 C:\Users\Administrator\AppData\Roaming\ladybug_tools\standards\constructions
                string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // LoadRevisedWindowConstructions rebuilds this same path, so the two must stay
                // identical for a save and reload round trip.
                string targetPath = System.IO.Path.Combine(appDataFolder, "ladybug_tools", "standards", "constructions", "ixviren_revisedwindowconstruction.json");
                unloadedWindowConstructions ??= File.Exists(targetPath) ? JObject.Parse(File.ReadAllText(targetPath)) : new JObject();
                foreach (JProperty earlier in unloadedWindowConstructions.Properties())
                {
                    if (jsonObject[earlier.Name] == null) jsonObject[earlier.Name] = earlier.Value.DeepClone();
                }
                
                // 确保目录存在
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(targetPath));
                
                System.IO.File.WriteAllText(targetPath, jsonObject.ToString(Newtonsoft.Json.Formatting.Indented));
                System.Windows.MessageBox.Show($"JSON文件已成功导出到：{targetPath}", "导出成功", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"导出JSON文件时出错：{ex.Message}", "错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the in-memory revised list with the exported file's contents. Each top-level
        /// key becomes Name, while type and identifier are read from the body. display_name is not
        /// read back, which loses nothing because export writes Name into both the key and
        /// display_name.
        /// </summary>
        [RelayCommand]
        private void LoadRevisedWindowConstructions()
        {
            try
            {
                string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string targetPath = System.IO.Path.Combine(appDataFolder, "ladybug_tools", "standards", "constructions", "ixviren_revisedwindowconstruction.json");
                
                if (!System.IO.File.Exists(targetPath))
                {
                    System.Windows.MessageBox.Show("未找到修改后的窗体构造文件", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }

                // 清空现有的修改后的构造集
                RevisedWindowConstructions.Clear();

                string jsonContent = File.ReadAllText(targetPath);
                JObject jsonObject = JObject.Parse(jsonContent);

                foreach (var property in jsonObject.Properties())
                {
                    var construction = new RevisedWindowConstructionItem
                    {
                        Name = property.Name,
                        Type = property.Value["type"]?.ToString(),
                        Identifier = property.Value["identifier"]?.ToString()
                    };

                    foreach (var material in property.Value["materials"])
                    {
                        var materialItem = new WindowMaterialItem
                        {
                            Display_name = material["display_name"]?.ToString(),
                            Identifier = material["identifier"]?.ToString(),
                            Type = material["type"]?.ToString()
                        };

                        // The numbers are read back through their string form; a missing or
                        // unparsable value leaves the property at its default instead of stopping
                        // the load.
                        if (double.TryParse(material["shgc"]?.ToString(), out double shgc))
                            materialItem.Shgc = shgc;
                        if (double.TryParse(material["vt"]?.ToString(), out double vt))
                            materialItem.Vt = vt;
                        if (double.TryParse(material["u_factor"]?.ToString(), out double uFactor))
                            materialItem.U_factor = uFactor;

                        // Called only after the numeric fields are assigned, in the same order
                        // used when reading the standard file.
                        materialItem.SaveOriginalValues();
                        construction.Materials.Add(materialItem);
                    }

                    RevisedWindowConstructions.Add(construction);
                }

                unloadedWindowConstructions = new JObject();
                System.Windows.MessageBox.Show("修改后的窗体构造加载成功", "加载成功", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"加载修改后的窗体构造时出错：{ex.Message}", "错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Generated hook that runs whenever SelectedWindowConstructionName changes. For a
        /// non-empty name it clears the current materials, re-reads and parses the whole standard
        /// file, and fills SelectedWindowMaterials from that entry's materials array. A null or
        /// empty name leaves the current materials untouched, and a name not found in the file
        /// leaves the list empty.
        /// </summary>
        partial void OnSelectedWindowConstructionNameChanged(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                SelectedWindowMaterials.Clear();
                string assemblyLocation = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string jsonFilePath = Path.Combine(assemblyLocation, "Resource", "RISN-TG013-2012.json");
                
                if (File.Exists(jsonFilePath))
                {
                    string jsonContent = File.ReadAllText(jsonFilePath);
                    JObject jsonObject = JObject.Parse(jsonContent);
                    // Indexing a JObject with a missing key yields null, which the next check
                    // handles.
                    JToken constructionToken = jsonObject[value];

                    if (constructionToken != null)
                    {
                        foreach (var material in constructionToken["materials"])
                        {
                            var materialItem = new WindowMaterialItem
                            {
                                Display_name = material["display_name"]?.ToString(),
                                Identifier = material["identifier"]?.ToString(),
                                Type = material["type"]?.ToString()
                            };

                            if (double.TryParse(material["shgc"]?.ToString(), out double shgc))
                                materialItem.Shgc = shgc;
                            if (double.TryParse(material["vt"]?.ToString(), out double vt))
                                materialItem.Vt = vt;
                            if (double.TryParse(material["u_factor"]?.ToString(), out double uFactor))
                                materialItem.U_factor = uFactor;

                            materialItem.SaveOriginalValues();
                            SelectedWindowMaterials.Add(materialItem);
                        }
                    }
                }
            }
        }
    }
} 
