/*
 * Matches an article whose IK rating is at least the selected one. A blank selection or "-" passes
 * everything.
 */
using System;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class IkFilter : IFilter
	{
		private readonly string _selectedIk;

		public IkFilter(string selectedIk)
		{
			_selectedIk = selectedIk;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			if (_selectedIk == null || string.IsNullOrWhiteSpace(_selectedIk) || _selectedIk.Equals("-"))
			{
				return true;
			}

			// Strips "ik" case-insensitively and parses the rest, e.g. "IK08" becomes 8. A
			// selection that is not numeric after stripping makes Convert.ToInt32 throw.
			int selectedIk = Convert.ToInt32(_selectedIk.ToLower().Replace("ik", "").Trim());

			// Article "IK10" parses to 10, and 10 ≥ 8 matches. A missing or unparsable rating
			// never matches.
			return !string.IsNullOrEmpty(article.IkRating) &&
				   int.TryParse(article.IkRating.ToLower().Replace("ik", "").Trim(), out int ik) &&
				   (ik >= selectedIk);
		}
	}
}
