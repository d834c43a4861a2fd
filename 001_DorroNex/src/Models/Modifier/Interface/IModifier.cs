/*
 * A Radiance modifier built in the material window: its name, its identifier in the modifier
 * library, its kind, and its library entry as JSON.
 */
using Newtonsoft.Json.Linq;

namespace DorroNex.Models.Modifier.Interface
{
    public interface IModifier
    {
        string Name { get; }
        string Identifier { get; }
        ModifierType Type { get; }

        /// <summary>
        /// 材质库中的条目
        /// </summary>
        JObject ToJson();
    }
}
