/*
 * Matches an article when the emergency lighting property detected for it is one of the selected
 * options. A missing or empty selection lets every article through.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugIns.Models.Enums;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class EmergencyLightingFilter : IFilter
	{
		private readonly List<EmergencyLightingProperty> _selectedEmergencyLightingOptions;

		public EmergencyLightingFilter(List<EmergencyLightingProperty> selectedEmergencyLightingOptions)
		{
			_selectedEmergencyLightingOptions = selectedEmergencyLightingOptions;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			// No selection means the criterion is unset, so the filter passes everything instead
			// of rejecting everything.
			if (_selectedEmergencyLightingOptions == null || !_selectedEmergencyLightingOptions.Any())
			{
				return true;
			}

			// Compares one detected property with the selected list, so the article matches on
			// equality with any single option.
			return _selectedEmergencyLightingOptions.Contains(EmergencyLightingPropertyDetector.GetEmergencyLightingProperty(article));
		}
	}
}
