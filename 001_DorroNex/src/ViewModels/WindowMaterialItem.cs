/*
 * Holds the editable properties of one window glazing material and renames it when a thermal or
 * optical value changes. SaveOriginalValues takes a snapshot of all six properties. After that,
 * each change to Shgc, Vt or U_factor runs UpdateDisplayNameAndIdentifier, which drops that
 * parameter's earlier suffix and, when the new value differs from its snapshot value, appends the
 * parameter key and the new value to both Display_name and Identifier. Before the snapshot is
 * taken, value changes leave both names untouched.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.PortableExecutable;

namespace DorroNex.ViewModels
{
    public partial class WindowMaterialItem : ObservableObject
    {
        /// <summary>
        /// The toolkit turns each field into a public property by capitalising its first letter, so
        /// display_name becomes Display_name and u_factor becomes U_factor.
        /// </summary>
        [ObservableProperty] private string display_name;
        [ObservableProperty] private string identifier;
        [ObservableProperty] private string type;
        [ObservableProperty] private double shgc;
        [ObservableProperty] private double vt;
        [ObservableProperty] private double u_factor;

        /// <summary>
        /// The keys are the lower-case field names. They are both looked up and printed into
        /// suffixes, so they must match the paramName strings that the change hooks pass in.
        /// </summary>
        private Dictionary<string, object> originalValues = new Dictionary<string, object>();

        /// <summary>
        /// Call this after the item is filled and before any edit. Calling it again makes the
        /// current values the new baseline for later comparisons.
        /// </summary>
        public void SaveOriginalValues()
        {
            originalValues["display_name"] = Display_name;
            originalValues["identifier"] = Identifier;
            originalValues["type"] = Type;
            originalValues["shgc"] = Shgc;
            originalValues["vt"] = Vt;
            originalValues["u_factor"] = U_factor;
        }

        private void UpdateDisplayNameAndIdentifier(string paramName, object oldValue, object newValue)
        {
            // Both values are boxed doubles, so Equals compares them by value. A change back to
            // exactly the snapshot value gets no new suffix, and only the earlier one is dropped.
            if (originalValues.TryGetValue(paramName, out var originalValue))
            {
                // 格式: 原始名称_参数名新值
                string newSuffix = Equals(newValue, originalValue) ? string.Empty : $"_{paramName}{newValue}";

                // 更新显示名称
                if (newSuffix.Length == 0 || !Display_name.EndsWith(newSuffix))
                {
                    if (originalValues["display_name"] is string originalDisplayName)
                    {
                        if (Display_name != originalDisplayName)
                        {
                            // 先移除所有类似的后缀（以防万一）
                            string baseName = Display_name;
                            // When the name already differs from the snapshot, the suffix this
                            // parameter got for its previous value is removed wherever it stands,
                            // so the suffixes of the other parameters stay.
                            if (!Equals(oldValue, originalValue))
                            {
                                string oldSuffix = $"_{paramName}{oldValue}";
                                int at = baseName.LastIndexOf(oldSuffix);
                                if (at >= 0)
                                {
                                    baseName = baseName.Remove(at, oldSuffix.Length);
                                }
                            }
                            Display_name = baseName + newSuffix;
                        }
                        else
                        {
                            // Example: with saved name Glass and saved shgc 0.6, setting Shgc to
                            // 0.5 takes this branch and gives Glass_shgc0.5.
                            Display_name = originalDisplayName + newSuffix;
                        }
                    }
                }

                // 更新标识符
                if (newSuffix.Length == 0 || !Identifier.EndsWith(newSuffix))
                {
                    // The identifier goes through the same steps as the display name but is
                    // checked separately, so the two can carry different suffixes if either was
                    // set on its own.
                    if (originalValues["identifier"] is string originalIdentifier)
                    {
                        if (Identifier != originalIdentifier)
                        {
                            // 先移除所有类似的后缀（以防万一）
                            string baseId = Identifier;
                            if (!Equals(oldValue, originalValue))
                            {
                                string oldSuffix = $"_{paramName}{oldValue}";
                                int at = baseId.LastIndexOf(oldSuffix);
                                if (at >= 0)
                                {
                                    baseId = baseId.Remove(at, oldSuffix.Length);
                                }
                            }
                            Identifier = baseId + newSuffix;
                        }
                        else
                        {
                            Identifier = originalIdentifier + newSuffix;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name, identifier and type hooks are empty, so the assignments inside
        /// UpdateDisplayNameAndIdentifier do not call back into it.
        /// </summary>
        partial void OnDisplay_nameChanged(string value)
        {
        }

        partial void OnIdentifierChanged(string value)
        {
        }

        partial void OnTypeChanged(string value)
        {
        }

        partial void OnShgcChanged(double oldValue, double newValue)
        {
            UpdateDisplayNameAndIdentifier("shgc", oldValue, newValue);
        }

        partial void OnVtChanged(double oldValue, double newValue)
        {
            UpdateDisplayNameAndIdentifier("vt", oldValue, newValue);
        }

        partial void OnU_factorChanged(double oldValue, double newValue)
        {
            UpdateDisplayNameAndIdentifier("u_factor", oldValue, newValue);
        }
    }
}
