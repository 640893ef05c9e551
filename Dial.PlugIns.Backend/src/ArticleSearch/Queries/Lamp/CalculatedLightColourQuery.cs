/*
 * Collects the distinct light-colour categories found across a set of articles, each paired with
 * its translated label. It gets them by classifying the colour temperature of every lamp attached
 * directly to an article and of the lamp on every module channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Enums;
using Dial.PlugIns.Models.Queries;
using Translations = Dial.PlugInComponents.Translations.Translations;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{
	internal class CalculatedLightColourQuery : IQuery<KeyValuePair<CalculatedLightColour, string>>
	{
		protected CalculatedLightColour GetLightColorFromLamp(Dial.PlugInComponents.Model.Lamp lamp)
		{
			return LightColorDetector.GetLightColor(lamp.ColorTemperature);
		}

		/// <summary>
		/// Yields one category per channel, duplicates included, so a module with three channels
		/// adds three entries.
		/// </summary>
		protected IEnumerable<CalculatedLightColour> GetLampColorFromModule(Dial.PlugInComponents.Model.Module module)
		{
			return module.Channels.Select(c => LightColorDetector.GetLightColor(c.Lamp.ColorTemperature));
		}

		/// <summary>
		/// Maps each of the four known categories to its label; any other enum value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string GetTranslatedValue(CalculatedLightColour key)
		{
			switch (key)
			{
				case CalculatedLightColour.Other:
					return Translations.Other;
				case CalculatedLightColour.WarmWhite:
					return Translations.WarmWhite;
				case CalculatedLightColour.NeutralWhite:
					return Translations.NeutralWhite;
				case CalculatedLightColour.DaylightWhite:
					return Translations.DaylightWhite;
				default:
					throw new ArgumentOutOfRangeException(nameof(key), key, null);
			}
		}

		private IEnumerable<KeyValuePair<CalculatedLightColour, string>> GetValuesFromArticle(
			Dial.PlugInComponents.Model.Article a)
		{
			// Materialised as a list so that module channel categories can be appended after the
			// categories of the direct lamps.
			var articleKelvins = a.Lamps.Select(GetLightColorFromLamp).ToList();
			if (a.Modules.Any())
			{
				articleKelvins.AddRange(
					a.Modules.SelectMany(GetLampColorFromModule));
			}

			return articleKelvins.Select(k => new KeyValuePair<CalculatedLightColour, string>(k, GetTranslatedValue(k)));
		}

		/// <summary>
		/// Pairs are ordered by key before they go into the HashSet, and the set collapses equal
		/// key/label pairs into one entry.
		/// </summary>
		public HashSet<KeyValuePair<CalculatedLightColour, string>> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
		{
			return new HashSet<KeyValuePair<CalculatedLightColour, string>>(
				dataContext.SelectMany(GetValuesFromArticle).OrderBy(x => x.Key));
		}
	}
}
