/*
 * Turns a catalogue Article into the strings shown in one result list row. Numeric values are
 * written with the invariant culture and a translated unit, and each value the article lacks
 * becomes "-". Colour temperature, dimensions and efficacy text come from a shared
 * ArticleDetailsGenerator. Flux and efficacy use TotalFlux rather than Flux.
 */
using System;
using System.Globalization;
using System.Linq;
using Dial.PlugIns.Backend.ArticleDetails;
using Dial.PlugIns.Backend.ArticleSearch;
using Dial.PlugIns.Models;
using Dial.PlugInComponents.Translations;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ResultList
{
    public sealed class ArticleToResultListArticleConverter
    {
        private const string Placeholder = "-";
        private readonly ArticleDetailsGenerator _articleDetailsGenerator;

        public ArticleToResultListArticleConverter()
        {
            _articleDetailsGenerator = new ArticleDetailsGenerator();
        }

        public ResultListArticle ConvertArticle(Article article)
        {
            return new ResultListArticle
            {
                UpdateGuid = article.UpdateGuid,
                NodeId = article.NodeId,
                ArticleName = article.Name,
                ArticleNumber = article.Number,
                PictureId = article.Picture,
                LdcId = article.Ldc,
                Power = GetPowerWithUnitOrPlaceholder(article.Power),
                Flux = GetFluxWithUnitOrPlaceholder(article.TotalFlux),
                Cct = GetCctOrPlaceholder(article),
                Efficacy = GetEfficacyWithUnitOrPlaceholder(article.TotalFlux, article.Power),
                Dimensions = GetDimensionsOrPlaceholder(article),
                EmergencyLightingProperty = article.Leos.Any() ? EmergencyLightingPropertyDetector.GetEmergencyLightingProperty(article) : Models.Enums.EmergencyLightingProperty.None
            };
        }

        internal string GetPowerWithUnitOrPlaceholder(double power)
        {
            // Only exactly 0 yields the placeholder; 12.5 gives "12.5", a space and the watts
            // unit, with a dot in every culture.
            if (power == 0)
            {
                return Placeholder;
            }

            return power.ToString(CultureInfo.InvariantCulture) + " " + Translations.WattsUnit;
        }

        internal string GetFluxWithUnitOrPlaceholder(double flux)
        {
            if (flux == 0)
            {
                return Placeholder;
            }

            return flux.ToString(CultureInfo.InvariantCulture) + " " + Translations.LuminousFluxUnit;
        }

        internal string GetEfficacyWithUnitOrPlaceholder(double flux, double power)
        {
            // Zero or negative power gives the placeholder; zero flux with positive power is still
            // passed to CalculateEfficacy.
            if (power > 0.0)
            {
                return _articleDetailsGenerator.CalculateEfficacy(flux, power) + " " + Translations.LumenPerWattsUnit;
            }

            return Placeholder;
        }

        internal string GetCctOrPlaceholder(Article article)
        {
            var cct = _articleDetailsGenerator.GetCct(article);

            // An adjustable colour is returned as its text alone, without the Kelvin unit.
            if (cct.Equals(Translations.ColourAdjustable))
            {
                return Translations.ColourAdjustable;
            }

            if (!string.IsNullOrWhiteSpace(cct))
            {
                return cct + " " + Translations.KelvinUnit;
            }

            return Placeholder;
        }

        internal string GetDimensionsOrPlaceholder(Article article)
        {
            var dimensions = _articleDetailsGenerator.GetDimensions(article);

            // Blank or whitespace-only dimensions text becomes the placeholder.
            if (!string.IsNullOrWhiteSpace(dimensions))
            {
                return dimensions;
            }

            return Placeholder;
        }
    }
}
