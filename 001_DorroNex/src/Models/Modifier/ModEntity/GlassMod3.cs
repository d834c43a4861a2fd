/*
 * A Radiance glass modifier with one transmittance per colour channel. Radiance's glass primitive
 * takes transmissivity, the share of light passing one pass through the pane, so each channel's
 * transmittance is converted with the usual formula for glass with a refraction index of 1.52;
 * e.g. a transmittance of 0.88 gives a transmissivity of about 0.96. The entry is written in the
 * Honeybee "Glass" shape that the modifier library folder holds.
 */
using System;
using DorroNex.Models.Modifier.Interface;
using Newtonsoft.Json.Linq;

namespace DorroNex.Models.Modifier.ModEntity
{
    public class GlassMod3 : IModifier
    {
        public GlassMod3(string name, double r, double g, double b, double refractionIndex)
        {
            Name = name;
            R = r;
            G = g;
            B = b;
            RefractionIndex = refractionIndex;
        }

        public string Name { get; }
        public string Identifier => Name;
        public virtual ModifierType Type => ModifierType.GlassMod3;

        /// <summary>
        /// 各通道透射比
        /// </summary>
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double RefractionIndex { get; }

        /// <summary>
        /// 透射比转换为透射率
        /// </summary>
        public static double ToTransmissivity(double transmittance)
        {
            if (transmittance == 0) return 0;
            return (Math.Sqrt(0.8402528435 + 0.0072522239 * transmittance * transmittance) - 0.9166530661)
                   / 0.0036261119 / transmittance;
        }

        public JObject ToJson()
        {
            return new JObject
            {
                ["type"] = "Glass",
                ["identifier"] = Identifier,
                ["display_name"] = Name,
                ["r_transmissivity"] = ToTransmissivity(R),
                ["g_transmissivity"] = ToTransmissivity(G),
                ["b_transmissivity"] = ToTransmissivity(B),
                ["refraction_index"] = RefractionIndex,
                ["modifier"] = null,
                ["dependencies"] = new JArray()
            };
        }
    }
}
