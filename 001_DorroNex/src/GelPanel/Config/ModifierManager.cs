/*
 * Exports the modifiers built in the material window to the user's Ladybug Tools modifier library:
 * one JSON object keyed by identifier in the roaming ladybug_tools/standards/modifiers folder, the
 * folder and shape ViewModel_UserDefine lists under the Modifiers attribute. Each export replaces
 * the file with the list it is given.
 */
using System.Collections.Generic;
using System.IO;
using DorroNex.Models.Modifier.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorroNex.GelPanel.Config
{
    public class ModifierManager
    {
        private readonly List<IModifier> _modifiers;

        public ModifierManager(List<IModifier> modifiers)
        {
            _modifiers = modifiers;
        }

        public void Execute()
        {
            string modifiersFolder = Path.Combine(Common.JsonReader.roamingdir, "ladybug_tools", "standards", "modifiers");
            Directory.CreateDirectory(modifiersFolder);

            var library = new JObject();
            foreach (var modifier in _modifiers)
            {
                library[modifier.Identifier] = modifier.ToJson();
            }
            File.WriteAllText(Path.Combine(modifiersFolder, "ixviren_modifier.json"), library.ToString(Formatting.Indented));
        }
    }
}
