/*
 * Holds the form state for defining glass modifiers, the list of modifiers built from it, and the
 * commands that add, delete and export them. Inputs for the single-transmittance and per-channel
 * kinds sit side by side. AddModifier reads only the set that matches the selected type, appends
 * the built modifier to ModifierEntities and resets every input. Switching the type also resets
 * the inputs, so values typed for one kind never carry over to the other. Export hands a copy of
 * the whole list to ModifierManager.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DorroNex.GelPanel.Config;
using DorroNex.Models.Modifier;
using DorroNex.Models.Modifier.Interface;
using System.Windows;
using DorroNex.Models.Modifier.ModEntity;

namespace DorroNex.ViewModels
{
    public partial class ViewModel_ModifierEntity:ObservableObject
    {
        // 当前选择的Modifier类型
        [ObservableProperty]
        private ModifierType selectedModifierType = ModifierType.GlassMod;     
        // 所有可用的Modifier类型
        [ObservableProperty]
        private ObservableCollection<ModifierType> modifierTypes = 
            new ObservableCollection<ModifierType>(Enum.GetValues(typeof(ModifierType)).Cast<ModifierType>());
        
        // GlassMod输入属性
        [ObservableProperty]
        private string glassModName = string.Empty;
        
        /// <summary>
        /// These defaults must match those in ResetInputFields, so the initial form and every reset
        /// show the same values.
        /// </summary>
        [ObservableProperty]
        private double glassModTrans = 0.5;
        
        [ObservableProperty]
        private double glassModRefract = 1.52;
        
        // GlassMod3输入属性
        [ObservableProperty]
        private string glassMod3Name = string.Empty;
        
        [ObservableProperty]
        private double glassMod3R = 0.5;
        
        [ObservableProperty]
        private double glassMod3G = 0.5;
        
        [ObservableProperty]
        private double glassMod3B = 0.5;
        
        [ObservableProperty]
        private double glassMod3Refract = 1.52;
        
        // 当前所有的Modifier实体
        [ObservableProperty]
        private ObservableCollection<IModifier> modifierEntities = new ObservableCollection<IModifier>();
        
        // 选中的Modifier实体
        [ObservableProperty]
        private IModifier selectedModifierEntity;
        
        // 当类型改变时执行
        partial void OnSelectedModifierTypeChanged(ModifierType value)
        {
            // 重置输入参数为默认值
            ResetInputFields();
        }
        
        // 添加Modifier命令
        [RelayCommand]
        private void AddModifier()
        {
            try
            {
                // Stays null when the name is empty or the selected type has no case below, which
                // leads to the warning branch.
                IModifier newModifier = null;
                
                switch (SelectedModifierType)
                {
                    case ModifierType.GlassMod:
                        // Only the name is checked; transmittance and refraction are passed on as
                        // typed, with no range check here.
                        if (!string.IsNullOrEmpty(GlassModName))
                        {
                            newModifier = new GlassMod(
                                GlassModName, 
                                GlassModTrans, 
                                GlassModRefract);
                        }
                        break;
                    case ModifierType.GlassMod3:
                        if (!string.IsNullOrEmpty(GlassMod3Name))
                        {
                            newModifier = new GlassMod3(
                                GlassMod3Name, 
                                GlassMod3R, 
                                GlassMod3G, 
                                GlassMod3B, 
                                GlassMod3Refract);
                        }
                        break;
                }
                
                if (newModifier != null)
                {
                    // Adding to the ObservableCollection notifies bound list views, and the reset
                    // then clears the form for the next entry.
                    ModifierEntities.Add(newModifier);
                    ResetInputFields();
                }
                else
                {
                    MessageBox.Show("请填写必要的参数", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the modifier constructors and shows the message instead of
                // letting it escape the command.
                MessageBox.Show($"添加Modifier时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        // 删除Modifier命令
        [RelayCommand]
        private void DeleteModifier()
        {
            if (SelectedModifierEntity != null)
            {
                // Remove drops the first item equal to the selection; clearing the selection
                // afterwards keeps it from pointing at an item no longer listed.
                ModifierEntities.Remove(SelectedModifierEntity);
                SelectedModifierEntity = null;
            }
            else
            {
                MessageBox.Show("请选择要删除的Modifier", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        
        // 导出Modifier命令
        [RelayCommand]
        private void ExportModifiers()
        {
            try
            {
                // This guard keeps the manager from running on an empty list.
                if (ModifierEntities.Count == 0)
                {
                    MessageBox.Show("没有可导出的Modifier", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                
                // 使用ModifierManager导出
                var modifierManager = new ModifierManager(ModifierEntities.ToList());
                // ModifierManager works on a copy made by ToList, so later edits to the collection
                // do not change its list, and success is reported only if Execute returns without
                // throwing.
                modifierManager.Execute();
                
                MessageBox.Show("Modifier导出成功", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"导出Modifier时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        // 重置输入字段
        private void ResetInputFields()
        {
            // Each assignment goes through the generated property setters, so bound fields
            // refresh, and both input sets are cleared whatever type is selected.
            GlassModName = string.Empty;
            GlassModTrans = 0.5;
            GlassModRefract = 1.52;
            
            GlassMod3Name = string.Empty;
            GlassMod3R = 0.5;
            GlassMod3G = 0.5;
            GlassMod3B = 0.5;
            GlassMod3Refract = 1.52;
        }
    }
}
