/*
 * Repairs article data in place. Lamp sockets that are blank, "LED" in any casing, or one to three
 * dashes become the translated no-socket text. Articles with no dimensions and a single data item
 * get their length, width and height from that item's size string.
 */
using Dial.PlugInComponents.Model;
using Dial.PlugInComponents.Translations;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dial.PlugIns.Backend.DataCorrection
{
    public class DataCorrector
    {
        public DataCorrector()
        {
        }

        /// <summary>
        /// Each article is fixed in turn, sockets before sizes; nothing is returned, because the
        /// articles in the list are changed directly.
        /// </summary>
        public void CorrectArticleInfos(List<Article> articles)
        {
            foreach (Article article in articles)
            {
                // so far either a correct socket or none in cases where its missing or not utilizable
                CorrectSockets(article);
                FillMissingCaseInformation(article);
            }
        }

        private void CorrectSockets(Article article)
        {
            foreach (Lamp lamp in article.Lamps)
            {
                if (string.IsNullOrEmpty(lamp.Socket) || lamp.Socket.ToLower().Equals("led")
                    || lamp.Socket.Equals("-") || lamp.Socket.Equals("--") || lamp.Socket.Equals("---"))
                {
                    lamp.Socket = Translations.NoSocket;
                }
            }
        }

        private void FillMissingCaseInformation(Article article)
        {
            // Runs only when every dimension, diameter included, is zero and the article has
            // exactly one data item, so measured sizes are never overwritten. A size string with
            // fewer than three parts, or a non-numeric part, throws and stops the remaining
            // articles.
            if (article.Length == 0 && article.Width == 0 && article.Height == 0
                && article.Diameter == 0 && article.NrDataItems == 1
                && !string.IsNullOrEmpty(article.FirstDataItemWithLeoSizeInMillimeter))
            {
                // Expects "LxWxH" in millimetres with a dot for decimals, e.g. "600x300x50" becomes
                // 0.6, 0.3 and 0.05; diameter stays zero.
                var splitted = article.FirstDataItemWithLeoSizeInMillimeter.Split('x');
                article.Length = Convert.ToDouble(splitted[0], CultureInfo.InvariantCulture) / 1_000;
                article.Width = Convert.ToDouble(splitted[1], CultureInfo.InvariantCulture) / 1_000;
                article.Height = Convert.ToDouble(splitted[2], CultureInfo.InvariantCulture) / 1_000;
            }
        }
    }
}
