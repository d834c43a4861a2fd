/*
 * A Radiance glass modifier whose three channels share one transmittance.
 */
namespace DorroNex.Models.Modifier.ModEntity
{
    public class GlassMod : GlassMod3
    {
        public GlassMod(string name, double transmittance, double refractionIndex)
            : base(name, transmittance, transmittance, transmittance, refractionIndex)
        {
        }

        public override ModifierType Type => ModifierType.GlassMod;
    }
}
