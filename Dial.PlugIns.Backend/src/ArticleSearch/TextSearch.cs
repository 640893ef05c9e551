/*
 * Returns, in input order, the articles whose name, number or description contains the trimmed
 * search text, compared without regard to case by lowercasing both sides; whitespace-only search
 * text matches every article.
 */
using Dial.PlugInComponents.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch
{
    public class TextSearch
    {
        public List<Article> SearchByText(List<Article> articles, string searchValue)
        {
            var lowerSearchValue = searchValue.Trim().ToLower();
            return articles.Where(a => a.Name.ToLower().Contains(lowerSearchValue)
                || a.Number.ToLower().Contains(lowerSearchValue)
                || a.DescriptionText.ToLower().Contains(lowerSearchValue))
                .ToList();
        }
    }
}
