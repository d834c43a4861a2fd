/*
 * Backs a WPF form for composing revised construction sets from stock sets and listed construction
 * identifiers, then saving them to a JSON file and reading them back. The constructor fills the
 * stock set names and the identifier lists from JSON files next to the assembly and in the shared
 * standards folder under the user's application-data folder. Picking a stock set name fills the
 * selection properties from that set's JSON entry. The save command turns the current selections
 * into a new in-memory item, and export and load move the whole list to and from one fixed file;
 * export also keeps the file's sets that were never loaded.
 * Read failures during startup go only to debug output, while the commands report errors in
 * message boxes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.IO;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Diagnostics;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DorroNex.ViewModels
{
    public partial class ViewModel_ReviseConstructionSetDefine : ObservableObject
    {
        /// <summary>
        /// Holds the top-level keys of every JSON file in the Resource/set folder, filled once by
        /// the constructor in file order.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> _constructionSetNames = new ObservableCollection<string>();

        /// <summary>
        /// Setting this through its generated property runs OnSelectedConstructionSetNameChanged,
        /// which copies that set's constructions into the Selected* properties.
        /// </summary>
        [ObservableProperty]
        private string _selectedConstructionSetName = string.Empty;

        /// <summary>
        /// Every key read from an opaque construction file goes into the wall, floor, roof-ceiling,
        /// door and overhead lists, so those five lists always hold the same identifiers in the
        /// same order.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> _wallConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _floorConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _roofCeilingConstructionIdentifiers = new ObservableCollection<string>();

        /// <summary>
        /// Every key read from a window construction file goes into the window, skylight, operable
        /// and exterior-glass lists, so those four lists always match each other.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> _windowConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _skylightConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _operableConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _doorConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _exteriorGlassConstructionIdentifiers = new ObservableCollection<string>();

        [ObservableProperty]
        private ObservableCollection<string> _overheadConstructionIdentifiers = new ObservableCollection<string>();

        /// <summary>
        /// The Selected* strings are written by LoadConstructionSetDetails or by the bound
        /// controls, and SaveRevisedConstructionSet reads them; an unset slot stays an empty string
        /// and is saved that way.
        /// </summary>
        [ObservableProperty]
        private string _selectedWallExteriorConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedWallGroundConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedFloorExteriorConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedFloorGroundConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedRoofCeilingExteriorConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedWindowConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedSkylightConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedOperableConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedDoorExteriorConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedDoorExteriorGlassConstruction = string.Empty;

        [ObservableProperty]
        private string _selectedDoorOverheadConstruction = string.Empty;

        /// <summary>
        /// Used as both the Name and the Identifier of a saved set, and cleared after each
        /// successful save.
        /// </summary>
        [ObservableProperty]
        private string _newConstructionSetName = string.Empty;

        /// <summary>
        /// Working list of revised sets: the save command appends, the delete command removes,
        /// export writes all of it, and load replaces it with the file's contents.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ConstructionSetItem> _revisedConstructionSets = new ObservableCollection<ConstructionSetItem>();

        /// <summary>
        /// The item the delete command removes; it is reset to null after removal because that item
        /// is no longer in the list.
        /// </summary>
        [ObservableProperty]
        private ConstructionSetItem? _selectedRevisedConstructionSet = null;

        /// <summary>
        /// Both loads read the disk synchronously, so the view model is fully populated once
        /// construction returns.
        /// </summary>
        public ViewModel_ReviseConstructionSetDefine()
        {
            // SelectedConstructionSetName is still empty here, so no set details are loaded until
            // a name is picked.
            LoadConstructionSets();
            LoadConstructionIdentifiers();
        }

        /// <summary>
        /// Reads the stock set names; only the top-level keys are used, and the set bodies are read
        /// again later by LoadConstructionSetDetails.
        /// </summary>
        private void LoadConstructionSets()
        {
            try
            {
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var resourcePath = Path.Combine(assemblyPath!, "Resource", "set");
                
                // A missing folder leaves ConstructionSetNames empty, and no error is shown.
                if (Directory.Exists(resourcePath))
                {
                    var files = Directory.GetFiles(resourcePath, "*.json");
                    foreach (var file in files)
                    {
                        // Each file has its own try so that one malformed file is logged and
                        // skipped while the others are still read.
                        try
                        {
                            var json = File.ReadAllText(file);
                            using var document = JsonDocument.Parse(json);
                            
                            // EnumerateObject throws when the root is not a JSON object, and that
                            // file is then skipped by the catch below.
                            foreach (var property in document.RootElement.EnumerateObject())
                            {
                                // There is no duplicate check here, so a set name that appears in
                                // two files is listed twice.
                                ConstructionSetNames.Add(property.Name);
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"Error reading file {file}: {ex.Message}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Error loading construction sets: {ex.Message}");
            }
        }

        /// <summary>
        /// Sources are read in a fixed order: the bundled standard files, then the bundled generic
        /// file, then the user's revised file. Because later duplicates are skipped, an identifier
        /// keeps the position of its first source.
        /// </summary>
        private void LoadConstructionIdentifiers()
        {
            try
            {
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                
                // 加载普通构造的 opaque_construction 标识符
                LoadOpaqueConstructionIdentifiers(Path.Combine(assemblyPath!, "Resource", "09J908-3.json"));
                // The helper skips a missing file without logging, so a user who has no revised
                // file simply gets the bundled identifiers.
                LoadOpaqueConstructionIdentifiers(Path.Combine(assemblyPath!, "Resource", "opaque_construction.json"));
                
                // 加载 revisedconstruction 标识符
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Same standards folder as the export, but the constructions subfolder, not the
                // constructionsets subfolder.
                var revisedConstructionPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructions", "ixviren_revisedconstruction.json");
                LoadOpaqueConstructionIdentifiers(revisedConstructionPath);
                
                // 加载普通构造的 window_construction 标识符
                LoadWindowConstructionIdentifiers(Path.Combine(assemblyPath!, "Resource", "RISN-TG013-2012.json"));
                LoadWindowConstructionIdentifiers(Path.Combine(assemblyPath!, "Resource", "window_construction.json"));
                
                // 加载 revisedwindowconstruction 标识符
                var revisedWindowConstructionPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructions", "ixviren_revisedwindowconstruction.json");
                LoadWindowConstructionIdentifiers(revisedWindowConstructionPath);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Error loading construction identifiers: {ex.Message}");
            }
        }

        /// <summary>
        /// Only the top-level keys are taken as identifiers; the construction bodies are never
        /// inspected. A file that fails part way keeps the identifiers already added before the
        /// failure.
        /// </summary>
        private void LoadOpaqueConstructionIdentifiers(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    var json = File.ReadAllText(filePath);
                    using var document = JsonDocument.Parse(json);
                    
                    // Contains is a linear scan, so each key costs one pass over each of the five
                    // lists. For example, a key already added from an earlier file fails all five
                    // checks and changes nothing.
                    foreach (var property in document.RootElement.EnumerateObject())
                    {
                        var identifier = property.Name;
                        
                        // 所有 opaque_construction 标识符都可以用于墙、楼板、屋顶、门体
                        if (!WallConstructionIdentifiers.Contains(identifier))
                            WallConstructionIdentifiers.Add(identifier);
                        if (!FloorConstructionIdentifiers.Contains(identifier))
                            FloorConstructionIdentifiers.Add(identifier);
                        if (!RoofCeilingConstructionIdentifiers.Contains(identifier))
                            RoofCeilingConstructionIdentifiers.Add(identifier);
                        if (!DoorConstructionIdentifiers.Contains(identifier))
                            DoorConstructionIdentifiers.Add(identifier);
                        // Overhead doors draw from the same opaque identifiers as the other opaque
                        // slots.
                        if (!OverheadConstructionIdentifiers.Contains(identifier))
                            OverheadConstructionIdentifiers.Add(identifier);
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"Error reading file {filePath}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Mirrors LoadOpaqueConstructionIdentifiers, but fills the four glazing lists from window
        /// construction files.
        /// </summary>
        private void LoadWindowConstructionIdentifiers(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    var json = File.ReadAllText(filePath);
                    using var document = JsonDocument.Parse(json);
                    
                    // As with the opaque loader, a root that is not an object throws and is
                    // logged; identifiers read before the throw stay in the lists.
                    foreach (var property in document.RootElement.EnumerateObject())
                    {
                        var identifier = property.Name;
                        
                        // 所有 window_construction 标识符都可以用于窗户、天窗、可开启构件、门体外部玻璃
                        if (!WindowConstructionIdentifiers.Contains(identifier))
                            WindowConstructionIdentifiers.Add(identifier);
                        if (!SkylightConstructionIdentifiers.Contains(identifier))
                            SkylightConstructionIdentifiers.Add(identifier);
                        if (!OperableConstructionIdentifiers.Contains(identifier))
                            OperableConstructionIdentifiers.Add(identifier);
                        if (!ExteriorGlassConstructionIdentifiers.Contains(identifier))
                            ExteriorGlassConstructionIdentifiers.Add(identifier);
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"Error reading file {filePath}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// The toolkit generates SaveRevisedConstructionSetCommand from this method for the view to
        /// bind.
        /// </summary>
        [RelayCommand]
        private void SaveRevisedConstructionSet()
        {
            // IsNullOrEmpty lets a whitespace-only name through, so a name such as a single space
            // is accepted.
            if (string.IsNullOrEmpty(NewConstructionSetName))
            {
                MessageBox.Show("请输入构造集名称", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 检查是否已存在相同名称的构造集
            if (RevisedConstructionSets.Any(cs => cs.Name == NewConstructionSetName))
            {
                MessageBox.Show("已存在相同名称的构造集", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Takes a snapshot of the current selections. The Type strings are fixed literals that
            // export writes unchanged, and later edits to the selections do not change this item.
            var constructionSetItem = new ConstructionSetItem
            {
                Name = NewConstructionSetName,
                Type = "ConstructionSetAbridged",
                Identifier = NewConstructionSetName,
                WallSet = new WallSet
                {
                    Type = "WallConstructionSetAbridged",
                    ExteriorConstruction = SelectedWallExteriorConstruction,
                    GroundConstruction = SelectedWallGroundConstruction
                },
                FloorSet = new FloorSet
                {
                    Type = "FloorConstructionSetAbridged",
                    ExteriorConstruction = SelectedFloorExteriorConstruction,
                    GroundConstruction = SelectedFloorGroundConstruction
                },
                RoofCeilingSet = new RoofCeilingSet
                {
                    Type = "RoofCeilingConstructionSetAbridged",
                    ExteriorConstruction = SelectedRoofCeilingExteriorConstruction
                },
                ApertureSet = new ApertureSet
                {
                    Type = "ApertureConstructionSetAbridged",
                    WindowConstruction = SelectedWindowConstruction,
                    SkylightConstruction = SelectedSkylightConstruction,
                    OperableConstruction = SelectedOperableConstruction
                },
                DoorSet = new DoorSet
                {
                    Type = "DoorConstructionSetAbridged",
                    ExteriorConstruction = SelectedDoorExteriorConstruction,
                    ExteriorGlassConstruction = SelectedDoorExteriorGlassConstruction,
                    OverheadConstruction = SelectedDoorOverheadConstruction
                }
            };

            RevisedConstructionSets.Add(constructionSetItem);
            // Clearing the name forces the user to type a new one before saving again; the
            // duplicate check would reject a repeat anyway.
            NewConstructionSetName = string.Empty;
        }

        /// <summary>
        /// Generates DeleteRevisedConstructionSetCommand. It does nothing when no item is selected,
        /// and it affects only the in-memory list until the next export.
        /// </summary>
        [RelayCommand]
        private void DeleteRevisedConstructionSet()
        {
            if (SelectedRevisedConstructionSet != null)
            {
                // Remove compares references, so only the selected instance is removed, even if
                // another item has equal contents.
                RevisedConstructionSets.Remove(SelectedRevisedConstructionSet);
                SelectedRevisedConstructionSet = null;
            }
        }

        /// <summary>
        /// Sets of the exported file that were never loaded into the list, read by the first
        /// export and written again by every export, so an export made without loading first
        /// loses none of them. A load that reads the whole file empties it.
        /// </summary>
        private Dictionary<string, JsonElement> unloadedSets;

        [RelayCommand]
        private void ExportToJson()
        {
            // An empty list returns before any file access, so an earlier export is never
            // overwritten with an empty object.
            if (RevisedConstructionSets.Count == 0)
            {
                MessageBox.Show("没有可导出的构造集", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // CreateDirectory also creates any missing parent folders, such as the standards
                // folder itself on first use.
                var targetPath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructionsets");
                
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }

                // Every export overwrites this one fixed file with the whole current list and the
                // sets of the file that were never loaded; loaded sets that were removed from the
                // list disappear from the file.
                var filePath = Path.Combine(targetPath, "ixviren_constructionset.json");
                unloadedSets ??= File.Exists(filePath)
                    ? JsonDocument.Parse(File.ReadAllText(filePath)).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone())
                    : new Dictionary<string, JsonElement>();
                
                var options = new JsonSerializerOptions
                {
                    WriteIndented = true
                };

                // The value type is object, so the serializer writes each anonymous object by its
                // runtime type. Member names are written verbatim, because no naming policy is
                // set, which gives the snake_case keys that LoadRevisedConstructionSets reads
                // back.
                var dictionary = unloadedSets.ToDictionary(p => p.Key, p => (object)p.Value);
                foreach (var item in RevisedConstructionSets)
                {
                    // Name is not written; on reload the dictionary key becomes both Name and
                    // Identifier, so the two are always equal after a round trip.
                    var constructionSet = new
                    {
                        type = item.Type,
                        identifier = item.Identifier,
                        wall_set = new
                        {
                            type = item.WallSet.Type,
                            exterior_construction = item.WallSet.ExteriorConstruction,
                            ground_construction = item.WallSet.GroundConstruction
                        },
                        floor_set = new
                        {
                            type = item.FloorSet.Type,
                            exterior_construction = item.FloorSet.ExteriorConstruction,
                            ground_construction = item.FloorSet.GroundConstruction
                        },
                        roof_ceiling_set = new
                        {
                            type = item.RoofCeilingSet.Type,
                            exterior_construction = item.RoofCeilingSet.ExteriorConstruction
                        },
                        aperture_set = new
                        {
                            type = item.ApertureSet.Type,
                            window_construction = item.ApertureSet.WindowConstruction,
                            skylight_construction = item.ApertureSet.SkylightConstruction,
                            operable_construction = item.ApertureSet.OperableConstruction
                        },
                        door_set = new
                        {
                            type = item.DoorSet.Type,
                            exterior_construction = item.DoorSet.ExteriorConstruction,
                            exterior_glass_construction = item.DoorSet.ExteriorGlassConstruction,
                            overhead_construction = item.DoorSet.OverheadConstruction
                        }
                    };
                    // Keys are the identifiers, which equal the names that the save command checks
                    // for uniqueness, so each set gets its own entry.
                    dictionary[item.Identifier] = constructionSet;
                }

                var json = JsonSerializer.Serialize(dictionary, options);
                File.WriteAllText(filePath, json);

                MessageBox.Show($"构造集已成功导出到: {filePath}", "导出成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Failures to create the folder, serialize or write are shown to the user; the
                // in-memory list is unchanged either way.
                MessageBox.Show($"导出失败: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the working list with the sets in the exported file, in the file's key order.
        /// </summary>
        [RelayCommand]
        private void LoadRevisedConstructionSets()
        {
            try
            {
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var filePath = Path.Combine(appDataPath, "ladybug_tools", "standards", "constructionsets", "ixviren_constructionset.json");
                
                // A missing file shows a notice and leaves the current list untouched.
                if (File.Exists(filePath))
                {
                    var json = File.ReadAllText(filePath);
                    // Parsing happens before Clear, so malformed JSON throws while the old list is
                    // still intact.
                    using (var document = JsonDocument.Parse(json))
                    {
                        RevisedConstructionSets.Clear();
                        
                        // A set that lacks any expected key makes GetProperty throw
                        // KeyNotFoundException. The catch below reports it, and only the sets read
                        // before that one stay in the list.
                        foreach (var constructionSet in document.RootElement.EnumerateObject())
                        {
                            var name = constructionSet.Name;
                            var data = constructionSet.Value;
                            
                            // GetString returns null for a JSON null, which becomes an empty
                            // string; a value of any other non-string kind throws and ends the
                            // load.
                            var type = data.GetProperty("type").GetString() ?? string.Empty;
                            var wallSet = data.GetProperty("wall_set");
                            var floorSet = data.GetProperty("floor_set");
                            var roofCeilingSet = data.GetProperty("roof_ceiling_set");
                            var apertureSet = data.GetProperty("aperture_set");
                            var doorSet = data.GetProperty("door_set");
                            
                            // The key supplies both Name and Identifier, matching how export wrote
                            // them.
                            var constructionSetItem = new ConstructionSetItem
                            {
                                Name = name,
                                Type = type,
                                Identifier = name,
                                WallSet = new WallSet
                                {
                                    Type = wallSet.GetProperty("type").GetString() ?? string.Empty,
                                    ExteriorConstruction = wallSet.GetProperty("exterior_construction").GetString() ?? string.Empty,
                                    GroundConstruction = wallSet.GetProperty("ground_construction").GetString() ?? string.Empty
                                },
                                FloorSet = new FloorSet
                                {
                                    Type = floorSet.GetProperty("type").GetString() ?? string.Empty,
                                    ExteriorConstruction = floorSet.GetProperty("exterior_construction").GetString() ?? string.Empty,
                                    GroundConstruction = floorSet.GetProperty("ground_construction").GetString() ?? string.Empty
                                },
                                RoofCeilingSet = new RoofCeilingSet
                                {
                                    Type = roofCeilingSet.GetProperty("type").GetString() ?? string.Empty,
                                    ExteriorConstruction = roofCeilingSet.GetProperty("exterior_construction").GetString() ?? string.Empty
                                },
                                ApertureSet = new ApertureSet
                                {
                                    Type = apertureSet.GetProperty("type").GetString() ?? string.Empty,
                                    WindowConstruction = apertureSet.GetProperty("window_construction").GetString() ?? string.Empty,
                                    SkylightConstruction = apertureSet.GetProperty("skylight_construction").GetString() ?? string.Empty,
                                    OperableConstruction = apertureSet.GetProperty("operable_construction").GetString() ?? string.Empty
                                },
                                DoorSet = new DoorSet
                                {
                                    Type = doorSet.GetProperty("type").GetString() ?? string.Empty,
                                    ExteriorConstruction = doorSet.GetProperty("exterior_construction").GetString() ?? string.Empty,
                                    ExteriorGlassConstruction = doorSet.GetProperty("exterior_glass_construction").GetString() ?? string.Empty,
                                    OverheadConstruction = doorSet.GetProperty("overhead_construction").GetString() ?? string.Empty
                                }
                            };
                            
                            RevisedConstructionSets.Add(constructionSetItem);
                        }
                    }
                    
                    unloadedSets = new Dictionary<string, JsonElement>();
                    // The count reflects the list after the load; for example, a file with three
                    // keys reports 3.
                    MessageBox.Show($"成功加载 {RevisedConstructionSets.Count} 个构造集", "加载成功", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("未找到构造集文件", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"加载失败: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scans the stock files again on every selection; the first file whose root has this exact
        /// key wins. Only the slots present in that entry are overwritten, so a slot missing from
        /// the entry keeps its previous value.
        /// </summary>
        private void LoadConstructionSetDetails(string constructionSetName)
        {
            try
            {
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var resourcePath = Path.Combine(assemblyPath!, "Resource", "set");
                
                if (Directory.Exists(resourcePath))
                {
                    var files = Directory.GetFiles(resourcePath, "*.json");
                    foreach (var file in files)
                    {
                        try
                        {
                            var json = File.ReadAllText(file);
                            using var document = JsonDocument.Parse(json);
                            
                            // TryGetProperty matches the key exactly and case-sensitively; a root
                            // that is not an object throws and the next file is tried.
                            if (document.RootElement.TryGetProperty(constructionSetName, out var constructionSet))
                            {
                                // 加载 wall_set 数据
                                if (constructionSet.TryGetProperty("wall_set", out var wallSet))
                                {
                                    // A slot holding a value that is not a string makes GetString
                                    // throw. The catch then keeps the slots already set and moves
                                    // on to search the next file.
                                    if (wallSet.TryGetProperty("exterior_construction", out var wallExteriorProp))
                                        SelectedWallExteriorConstruction = wallExteriorProp.GetString() ?? string.Empty;
                                    if (wallSet.TryGetProperty("ground_construction", out var wallGroundProp))
                                        SelectedWallGroundConstruction = wallGroundProp.GetString() ?? string.Empty;
                                }
                                
                                // 加载 floor_set 数据
                                if (constructionSet.TryGetProperty("floor_set", out var floorSet))
                                {
                                    if (floorSet.TryGetProperty("exterior_construction", out var floorExteriorProp))
                                        SelectedFloorExteriorConstruction = floorExteriorProp.GetString() ?? string.Empty;
                                    if (floorSet.TryGetProperty("ground_construction", out var floorGroundProp))
                                        SelectedFloorGroundConstruction = floorGroundProp.GetString() ?? string.Empty;
                                }
                                
                                // 加载 roof_ceiling_set 数据
                                if (constructionSet.TryGetProperty("roof_ceiling_set", out var roofCeilingSet))
                                {
                                    if (roofCeilingSet.TryGetProperty("exterior_construction", out var roofCeilingProp))
                                        SelectedRoofCeilingExteriorConstruction = roofCeilingProp.GetString() ?? string.Empty;
                                }
                                
                                // 加载 aperture_set 数据
                                if (constructionSet.TryGetProperty("aperture_set", out var apertureSet))
                                {
                                    if (apertureSet.TryGetProperty("window_construction", out var windowProp))
                                        SelectedWindowConstruction = windowProp.GetString() ?? string.Empty;
                                    if (apertureSet.TryGetProperty("skylight_construction", out var skylightProp))
                                        SelectedSkylightConstruction = skylightProp.GetString() ?? string.Empty;
                                    if (apertureSet.TryGetProperty("operable_construction", out var operableProp))
                                        SelectedOperableConstruction = operableProp.GetString() ?? string.Empty;
                                }
                                
                                // 加载 door_set 数据
                                if (constructionSet.TryGetProperty("door_set", out var doorSet))
                                {
                                    if (doorSet.TryGetProperty("exterior_construction", out var doorExteriorProp))
                                        SelectedDoorExteriorConstruction = doorExteriorProp.GetString() ?? string.Empty;
                                    if (doorSet.TryGetProperty("exterior_glass_construction", out var doorGlassProp))
                                        SelectedDoorExteriorGlassConstruction = doorGlassProp.GetString() ?? string.Empty;
                                    if (doorSet.TryGetProperty("overhead_construction", out var doorOverheadProp))
                                        SelectedDoorOverheadConstruction = doorOverheadProp.GetString() ?? string.Empty;
                                }
                                
                                // Stops after the first match, so a set name that appears in
                                // several files always takes its values from the earliest file
                                // returned by GetFiles.
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"Error reading file {file}: {ex.Message}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Error loading construction set details: {ex.Message}");
            }
        }

        /// <summary>
        /// The toolkit calls this after SelectedConstructionSetName changes.
        /// </summary>
        partial void OnSelectedConstructionSetNameChanged(string value)
        {
            // Clearing the selection to empty or null loads nothing, so the previous selections
            // remain for composing a set.
            if (!string.IsNullOrEmpty(value))
            {
                LoadConstructionSetDetails(value);
            }
        }
    }
}
