/*
 * Orders a list of articles by one chosen key and direction. SortArticles first sorts ascending by
 * name, number, power, flux, colour temperature and efficacy, then sorts that result by the chosen
 * key. LINQ OrderBy and OrderByDescending are stable, so articles that tie on the chosen key keep
 * the standard order; for example, two articles of equal power sorted by power come out in name
 * order. Every path returns a new list and leaves the caller's list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models;
using Dial.PlugIns.Models.Enums;

namespace Dial.PlugIns.Backend.ResultList
{
    public class ArticleSorter
    {
        public ArticleSorter()
        {
        }

        public List<Article> SortArticles(List<Article> articles, SortDefinition sortDefinition)
        {
            // A null sortDefinition throws NullReferenceException here.
            var sortValue = sortDefinition.SortValue;
            var order = sortDefinition.Order;

            articles = PerformStandardSorting(articles);

            // Any Order other than Ascending takes the descending branch.
            if (order == SortOrder.Ascending)
            {
                return SortAscending(articles, sortValue);
            }
            else
            {
                return SortDescending(articles, sortValue);
            }
        }

        private List<Article> SortAscending(List<Article> articles, SortValue sortValue)
        {
            switch (sortValue)
            {
                case SortValue.ArticleName:
                    // The standard sort already orders by name ascending, so no further sort is
                    // needed.
                    return articles;
                case SortValue.ArticleNumber:
                    return articles.OrderBy(a => a.Number).ToList();
                case SortValue.Power:
                    return articles.OrderBy(a => a.Power).ToList();
                case SortValue.Flux:
                    return articles.OrderBy(a => a.Flux).ToList();
                case SortValue.ColourTemperature:
                    return articles.OrderBy(a => GetCct(a)).ToList();
                case SortValue.Efficacy:
                    return articles.OrderBy(a => GetEfficacy(a)).ToList();
                case SortValue.OrderingNumber:
                    return articles.OrderBy(a => a.SortNo).ToList();
                // An unhandled SortValue keeps the standard order, in either direction.
                default:
                    return articles;
                }
        }

        private List<Article> SortDescending(List<Article> articles, SortValue sortValue)
        {
            switch (sortValue)
            {
                case SortValue.ArticleName:
                    return articles.OrderByDescending(a => a.Name).ToList();
                case SortValue.ArticleNumber:
                    return articles.OrderByDescending(a => a.Number).ToList();
                case SortValue.Power:
                    return articles.OrderByDescending(a => a.Power).ToList();
                case SortValue.Flux:
                    return articles.OrderByDescending(a => a.Flux).ToList();
                case SortValue.ColourTemperature:
                    return articles.OrderByDescending(a => GetCct(a)).ToList();
                case SortValue.Efficacy:
                    return articles.OrderByDescending(a => GetEfficacy(a)).ToList();
                case SortValue.OrderingNumber:
                    return articles.OrderByDescending(a => a.SortNo).ToList();
                default:
                    return articles;
            }
        }

        private List<Article> PerformStandardSorting(List<Article> articles)
        {
            // Each later key only breaks ties left by the keys before it.
            return articles.OrderBy(a => a.Name)
                .ThenBy(a => a.Number)
                .ThenBy(a => a.Power)
                .ThenBy(a => a.Flux)
                .ThenBy(a => GetCct(a))
                .ThenBy(a => GetEfficacy(a)).ToList();
        }

        /// <summary>
        /// Only the first lamp of the first equipment counts; a trailing k or K is dropped, as the
        /// colour temperature query does. Unparsable, zero or negative values give 0, so such articles sort before all real temperatures when ascending.
        /// </summary>
        private double GetCct(Article article)
        {
            // A null article, a null or empty equipment list, a null first equipment or an empty
            // lamp list also give 0.
            if (article?.Equipments?.FirstOrDefault()?.Lamps?.Any() == true)
            {
                var successfulParsing = 
                    int.TryParse(article.Equipments.First().Lamps.First().ColorTemperature?.TrimEnd('k', 'K'), out var cct);
                var validCctValue = cct > 0;
                if (successfulParsing && validCctValue)
                {
                    return cct;
                }
            }

            return 0.0;
        }

        private double GetEfficacy(Article article)
        {
            if(article.Power > 0)
            {
                // Flux per watt is rounded to one decimal with Math.Round's default round-to-even
                // rule: flux 1000 and power 12 give 83.333…, returned as 83.3. Zero or negative
                // power gives 0.
                return Math.Round(article.Flux / article.Power, 1);
            }

            return 0.0;
        }
    }
}
