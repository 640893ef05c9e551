/*
 * Turns a colour temperature text into one of four light colour bands, stripping a single trailing
 * k or K before parsing the rest as a whole number.
 */
namespace Dial.PlugIns.Backend.ArticleSearch
{
    using Dial.PlugIns.Models.Enums;
    using System;

    static class LightColorDetector
    {
        public static CalculatedLightColour GetLightColor(string colorTemperature)
        {
            if (!string.IsNullOrWhiteSpace(colorTemperature))
            {
                if (colorTemperature.EndsWith("k") || colorTemperature.EndsWith("K"))
                {
                    colorTemperature = colorTemperature.Remove(colorTemperature.Length - 1);
                }
            }
            if (Int32.TryParse(colorTemperature, out var intColorTemperature))
            {
                // Bands are inclusive: "3300K" gives Warm, "3301" gives InBetween and "5301k"
                // gives Cold; values under 500, decimals such as "3000.5", null and other
                // unparsable text all reach None.
                if (intColorTemperature >= 500 && intColorTemperature <= 3300)
                {
                    return CalculatedLightColour.Warm;
                }
                else if (intColorTemperature >= 3301 && intColorTemperature <= 5300)
                {
                    return CalculatedLightColour.InBetween;
                }
                else if (intColorTemperature > 5300)
                {
                    return CalculatedLightColour.Cold;
                }
            }
            return CalculatedLightColour.None;
        }
    }
}
