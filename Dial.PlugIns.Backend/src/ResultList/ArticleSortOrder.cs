/*
 * Supplies the fixed menu of sort choices for a result list: thirteen SortDefinition entries, each
 * pairing a translated display text with the value to sort on and a direction.
 * ArticleSorter.SortArticles reads only SortValue and Order from the chosen entry, so DisplayText
 * serves for display alone. Apart from the first entry, every sortable value appears twice,
 * ascending and then descending.
 */
using System.Collections.Generic;
using Dial.PlugIns.Models;
using Dial.PlugIns.Models.Enums;
using Dial.PlugInComponents.Translations;

namespace Dial.PlugIns.Backend.ResultList
{
    public class ArticleSortOrder : IArticleSortOrder
    {
        /// <summary>
        /// Built as a field initializer, so each instance gets its own list and the translated
        /// texts are read once, when the instance is constructed. With ArticleSorter, the
        /// name-ascending entry yields the standard order, which already puts names first.
        /// </summary>
        private readonly List<SortDefinition> _sortOrder = new List<SortDefinition>
        {
            new SortDefinition
            {
                // The ordering-number entry is the only one offered in a single direction,
                // descending, which ArticleSorter maps to OrderByDescending on SortNo.
                DisplayText = Translations.OrderBy,
                SortValue = SortValue.OrderingNumber,
                Order = Models.Enums.SortOrder.Descending
            },
            new SortDefinition
            {
                DisplayText = Translations.ArticleNameAscending,
                SortValue = SortValue.ArticleName,
                Order = Models.Enums.SortOrder.Ascending
            },
            new SortDefinition
            {
                DisplayText = Translations.ArticleNameDescending,
                SortValue = SortValue.ArticleName,
                Order = Models.Enums.SortOrder.Descending
            },
            new SortDefinition
            {
                DisplayText = Translations.ArticleNumberAscending,
                SortValue = SortValue.ArticleNumber,
                Order = Models.Enums.SortOrder.Ascending
            },
            new SortDefinition
            {
                DisplayText = Translations.ArticleNumberDescending,
                SortValue = SortValue.ArticleNumber,
                Order = Models.Enums.SortOrder.Descending
            },
            new SortDefinition
            {
                DisplayText = Translations.PowerAscending,
                SortValue = SortValue.Power,
                Order = Models.Enums.SortOrder.Ascending
            },
            new SortDefinition
            {
                DisplayText = Translations.PowerDescending,
                SortValue = SortValue.Power,
                Order = Models.Enums.SortOrder.Descending
            },
            new SortDefinition
            {
                DisplayText = Translations.LuminousFluxAscending,
                SortValue = SortValue.Flux,
                Order = Models.Enums.SortOrder.Ascending
            },
            new SortDefinition
            {
                DisplayText = Translations.LuminousFluxDescending,
                SortValue = SortValue.Flux,
                Order = Models.Enums.SortOrder.Descending
            },
            new SortDefinition
            {
                DisplayText = Translations.ColourTemperatureAscending,
                SortValue = SortValue.ColourTemperature,
                Order = Models.Enums.SortOrder.Ascending
            },
            new SortDefinition
            {
                DisplayText = Translations.ColourTemperatureDescending,
                SortValue = SortValue.ColourTemperature,
                Order = Models.Enums.SortOrder.Descending
            },
            new SortDefinition
            {
                DisplayText = Translations.LuminousEfficacyAscending,
                SortValue = SortValue.Efficacy,
                Order = Models.Enums.SortOrder.Ascending
            },
            new SortDefinition
            {
                DisplayText = Translations.LuminousEfficacyDescending,
                SortValue = SortValue.Efficacy,
                Order = Models.Enums.SortOrder.Descending
            }
        };

        /// <summary>
        /// Returns the instance's own list, not a copy, so a caller that adds, removes or reorders
        /// entries changes what later callers of this instance see.
        /// </summary>
        public List<SortDefinition> SortOrder => _sortOrder;
    }
}
