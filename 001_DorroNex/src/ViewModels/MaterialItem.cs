/*
 * Keeps one material's thermal and optical properties as bindable values and tags the material's
 * name and identifier with the properties edited since a baseline. Each property setter stores the
 * value, raises change notifications and then calls the renaming routine. That routine compares
 * every property with the snapshot taken by SaveOriginalValues. Until that snapshot exists the
 * routine finds no changes, so values loaded before it leave the name untouched. The renamed name
 * and identifier are written straight to their fields and announced afterwards, so bound views see
 * them update.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;

namespace DorroNex.ViewModels
{
    public class MaterialItem : ObservableObject
    {
        private string _display_name;
        private string _identifier;
        private double _conductivity;
        private double _specific_heat;
        private double _density;
        private double _thermal_absorptance;
        private double _thickness;
        private double _solar_absorptance;
        private double _visible_absorptance;
        private string _roughness;
        /// <summary>
        /// Baseline snapshot keyed by property name, holding boxed values. It is empty until
        /// SaveOriginalValues runs, and each later call replaces the whole baseline.
        /// </summary>
        private Dictionary<string, object> _originalValues;

        public MaterialItem()
        {
            // Created empty here so the renaming routine never looks up entries in a null
            // dictionary before a baseline is taken.
            _originalValues = new Dictionary<string, object>();
        }

        public string Display_name
        {
            get => _display_name;
            // Assigning through this setter neither adds nor strips suffixes; the new value simply
            // becomes the base that later edits build on.
            set => SetProperty(ref _display_name, value, nameof(Display_name));
        }

        /// <summary>
        /// Plain auto-property without change notification, so bound views are not told when it is
        /// reassigned.
        /// </summary>
        public string Type { get; set; }

        public string Identifier
        {
            get => _identifier;
            set => SetProperty(ref _identifier, value, nameof(Identifier));
        }

        public double Conductivity
        {
            get => _conductivity;
            set
            {
                // SetProperty returns false when the new value equals the stored one, so
                // reassigning the same number neither notifies nor renames.
                if (SetProperty(ref _conductivity, value, nameof(Conductivity)))
                {
                    OnPropertyChanged(nameof(Conductivity));
                    UpdateDisplayNameAndIdentifier(nameof(Conductivity));
                }
            }
        }

        public double Specific_heat
        {
            get => _specific_heat;
            set
            {
                if (SetProperty(ref _specific_heat, value, nameof(Specific_heat)))
                {
                    OnPropertyChanged(nameof(Specific_heat));
                    UpdateDisplayNameAndIdentifier(nameof(Specific_heat));
                }
            }
        }

        public double Density
        {
            get => _density;
            set
            {
                if (SetProperty(ref _density, value, nameof(Density)))
                {
                    OnPropertyChanged(nameof(Density));
                    UpdateDisplayNameAndIdentifier(nameof(Density));
                }
            }
        }

        public double Thermal_absorptance
        {
            get => _thermal_absorptance;
            set
            {
                if (SetProperty(ref _thermal_absorptance, value, nameof(Thermal_absorptance)))
                {
                    OnPropertyChanged(nameof(Thermal_absorptance));
                    UpdateDisplayNameAndIdentifier(nameof(Thermal_absorptance));
                }
            }
        }

        public double Thickness
        {
            get => _thickness;
            set
            {
                if (SetProperty(ref _thickness, value, nameof(Thickness)))
                {
                    OnPropertyChanged(nameof(Thickness));
                    UpdateDisplayNameAndIdentifier(nameof(Thickness));
                }
            }
        }

        public double Solar_absorptance
        {
            get => _solar_absorptance;
            set
            {
                if (SetProperty(ref _solar_absorptance, value, nameof(Solar_absorptance)))
                {
                    OnPropertyChanged(nameof(Solar_absorptance));
                    UpdateDisplayNameAndIdentifier(nameof(Solar_absorptance));
                }
            }
        }

        public double Visible_absorptance
        {
            get => _visible_absorptance;
            set
            {
                if (SetProperty(ref _visible_absorptance, value, nameof(Visible_absorptance)))
                {
                    OnPropertyChanged(nameof(Visible_absorptance));
                    UpdateDisplayNameAndIdentifier(nameof(Visible_absorptance));
                }
            }
        }

        public string Roughness
        {
            get => _roughness;
            set
            {
                // Roughness is compared as a string, so a value that differs only in letter case
                // counts as a change and adds the suffix.
                if (SetProperty(ref _roughness, value, nameof(Roughness)))
                {
                    OnPropertyChanged(nameof(Roughness));
                    UpdateDisplayNameAndIdentifier(nameof(Roughness));
                }
            }
        }

        /// <summary>
        /// Records the current values of all eight tracked properties as the baseline. The name and
        /// identifier are not stored, so the current name stays the base for later edits.
        /// </summary>
        public void SaveOriginalValues()
        {
            _originalValues[nameof(Conductivity)] = _conductivity;
            _originalValues[nameof(Specific_heat)] = _specific_heat;
            _originalValues[nameof(Density)] = _density;
            _originalValues[nameof(Thermal_absorptance)] = _thermal_absorptance;
            _originalValues[nameof(Thickness)] = _thickness;
            _originalValues[nameof(Solar_absorptance)] = _solar_absorptance;
            _originalValues[nameof(Visible_absorptance)] = _visible_absorptance;
            _originalValues[nameof(Roughness)] = _roughness;
        }

        private void UpdateDisplayNameAndIdentifier(string changedProperty)
        {
            // Without both a name and an identifier there is nothing to tag, so edits made before
            // both are set leave them alone.
            if (string.IsNullOrEmpty(_display_name) || string.IsNullOrEmpty(_identifier))
                return;

            var modifications = new List<string>();

            // Object.Equals on the boxed doubles compares values, so 0.5 against a saved 0.5
            // counts as unchanged. A property with no baseline entry is never listed.
            if (_originalValues.ContainsKey(nameof(Conductivity)) && !Equals(_conductivity, _originalValues[nameof(Conductivity)]))
                modifications.Add(nameof(Conductivity));
            if (_originalValues.ContainsKey(nameof(Specific_heat)) && !Equals(_specific_heat, _originalValues[nameof(Specific_heat)]))
                modifications.Add(nameof(Specific_heat));
            if (_originalValues.ContainsKey(nameof(Density)) && !Equals(_density, _originalValues[nameof(Density)]))
                modifications.Add(nameof(Density));
            if (_originalValues.ContainsKey(nameof(Thermal_absorptance)) && !Equals(_thermal_absorptance, _originalValues[nameof(Thermal_absorptance)]))
                modifications.Add(nameof(Thermal_absorptance));
            if (_originalValues.ContainsKey(nameof(Thickness)) && !Equals(_thickness, _originalValues[nameof(Thickness)]))
                modifications.Add(nameof(Thickness));
            if (_originalValues.ContainsKey(nameof(Solar_absorptance)) && !Equals(_solar_absorptance, _originalValues[nameof(Solar_absorptance)]))
                modifications.Add(nameof(Solar_absorptance));
            if (_originalValues.ContainsKey(nameof(Visible_absorptance)) && !Equals(_visible_absorptance, _originalValues[nameof(Visible_absorptance)]))
                modifications.Add(nameof(Visible_absorptance));
            if (_originalValues.ContainsKey(nameof(Roughness)) && !Equals(_roughness, _originalValues[nameof(Roughness)]))
                modifications.Add(nameof(Roughness));

            // Once a baseline exists, the suffixes are rebuilt on every edit, so a property set
            // back to its saved value loses its suffix; before that the names are left as they are.
            if (_originalValues.Count > 0)
            {
                string newDisplayName = _display_name;
                string newIdentifier = _identifier;

                // Remove any existing modification suffixes
                bool stripped;
                // Passes repeat until a full pass removes nothing, because suffixes can sit in any
                // order and one pass over the fixed list can miss some. For example,
                // "Brick_conductivity_density" loses "_density" on the first pass and
                // "_conductivity" only on the second, leaving "Brick". A base name that itself
                // ends in one of these suffixes is cut as well.
                do
                {
                    stripped = false;
                    foreach (var prop in new[] {
                        nameof(Conductivity), nameof(Specific_heat), nameof(Density),
                        nameof(Thermal_absorptance), nameof(Thickness), nameof(Solar_absorptance),
                        nameof(Visible_absorptance), nameof(Roughness)
                    })
                    {
                        // Each suffix is the lowercased property name, so Specific_heat becomes
                        // "_specific_heat", the same text the append step adds.
                        string suffix = $"_{prop.ToLower()}";
                        if (newDisplayName.EndsWith(suffix))
                        {
                            // The name and the identifier are stripped independently, so each
                            // keeps its own base even when only one of them carries a suffix.
                            newDisplayName = newDisplayName.Substring(0, newDisplayName.Length - suffix.Length);
                            stripped = true;
                        }
                        if (newIdentifier.EndsWith(suffix))
                        {
                            newIdentifier = newIdentifier.Substring(0, newIdentifier.Length - suffix.Length);
                            stripped = true;
                        }
                    }
                } while (stripped);

                // Add all current modifications
                foreach (var mod in modifications)
                {
                    // Suffixes are appended in the fixed check order above, not in the order the
                    // edits happened. Editing Density and then Conductivity on "Brick" still
                    // yields "Brick_conductivity_density".
                    newDisplayName += $"_{mod.ToLower()}";
                    newIdentifier += $"_{mod.ToLower()}";
                }

                // The fields are written directly rather than through the public setters. Both
                // notifications are then raised so that bindings refresh.
                _display_name = newDisplayName;
                _identifier = newIdentifier;
                OnPropertyChanged(nameof(Display_name));
                OnPropertyChanged(nameof(Identifier));
            }
        }
    }
}
