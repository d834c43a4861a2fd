/*
 * The kinds of Radiance modifier the material window can build: GlassMod takes one transmittance
 * for all three channels, GlassMod3 one per channel.
 */
namespace DorroNex.Models.Modifier
{
    public enum ModifierType
    {
        GlassMod,
        GlassMod3,
    }
}
