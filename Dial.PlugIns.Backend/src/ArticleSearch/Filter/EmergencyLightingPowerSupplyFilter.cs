/*
 * Matches an article that offers at least one of the selected emergency power supplies. A
 * selection that is missing, empty or made only of null or empty strings lets every article
 * through.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class EmergencyLightingPowerSupplyFilter : IFilter
	{
		private readonly List<string> _selectedPowerSupplies;

		public EmergencyLightingPowerSupplyFilter(List<string> selectedPowerSupplies)
		{
			_selectedPowerSupplies = selectedPowerSupplies;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			if (_selectedPowerSupplies == null || !_selectedPowerSupplies.Any() || _selectedPowerSupplies.All(string.IsNullOrEmpty))
			{
				return true;
			}

			// Intersect uses default string equality, which is case-sensitive, so "Battery" and
			// "battery" do not match.
			return article.EmergencyPowerSupply.Intersect(_selectedPowerSupplies).Any();
		}
	}
}
