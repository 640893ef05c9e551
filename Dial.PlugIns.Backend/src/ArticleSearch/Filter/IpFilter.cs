/*
 * Matches an article when one of its protection values equals the selected IP string exactly. A
 * blank selection or "-" passes everything.
 */
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class IpFilter : IFilter
	{
		private readonly string _selectedIp;

		public IpFilter(string selectedIp)
		{
			_selectedIp = selectedIp;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			if(_selectedIp == null || string.IsNullOrWhiteSpace(_selectedIp) || _selectedIp.Equals("-"))
			{
				return true;
			}

			// The comparison is a whole-string, case-sensitive equality, so "IP65" does not match
			// "ip65" or "IP 65".
			return article.DCProtection.Select(dc => dc.Value).Contains(_selectedIp);
		}
	}
}
