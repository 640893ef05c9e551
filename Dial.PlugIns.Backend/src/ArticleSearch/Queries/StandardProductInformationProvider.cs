/*
 * Builds the SearchPossibilities model that describes which filter values a set of articles
 * offers. GetProductInformation first fills the list-style options, such as regions, the twenty
 * numbered group-name sets and product types, by running one query object per property over the
 * same articles. It then passes the model through a fixed chain of Add helpers. These set
 * emergency lighting and calculated light colours as dictionaries, colour temperature, power,
 * flux, efficacy and dimensions as numeric ranges, and CRI as a single maximum. Each helper writes
 * its own properties on the same instance, so no helper overwrites another's result.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Backend.ArticleSearch.Queries.Article;
using Dial.PlugIns.Backend.ArticleSearch.Queries.Article.Dimensions;
using Dial.PlugIns.Backend.ArticleSearch.Queries.Article.InstallationDimensions;
using Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp;
using Dial.PlugIns.Models.Queries;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries
{
	public class StandardProductInformationProvider : IProductInformationProvider
	{
		public SearchPossibilities GetProductInformation(IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			// GroupNameQuery takes the group number, one to twenty, and each numbered GroupNNames
			// property is filled by its own query instance with the matching number.
			var model = new SearchPossibilities
			{
				Regions = new RegionQuery().Fetch(articles),
				
				Group1Names = new GroupNameQuery(1).Fetch(articles),
				Group2Names = new GroupNameQuery(2).Fetch(articles),
				Group3Names = new GroupNameQuery(3).Fetch(articles),
				Group4Names = new GroupNameQuery(4).Fetch(articles),
				Group5Names = new GroupNameQuery(5).Fetch(articles),
				Group6Names = new GroupNameQuery(6).Fetch(articles),
				Group7Names = new GroupNameQuery(7).Fetch(articles),
				Group8Names = new GroupNameQuery(8).Fetch(articles),
				Group9Names = new GroupNameQuery(9).Fetch(articles),
				Group10Names = new GroupNameQuery(10).Fetch(articles),
				Group11Names = new GroupNameQuery(11).Fetch(articles),
				Group12Names = new GroupNameQuery(12).Fetch(articles),
				Group13Names = new GroupNameQuery(13).Fetch(articles),
				Group14Names = new GroupNameQuery(14).Fetch(articles),
				Group15Names = new GroupNameQuery(15).Fetch(articles),
				Group16Names = new GroupNameQuery(16).Fetch(articles),
				Group17Names = new GroupNameQuery(17).Fetch(articles),
				Group18Names = new GroupNameQuery(18).Fetch(articles),
				Group19Names = new GroupNameQuery(19).Fetch(articles),
				Group20Names = new GroupNameQuery(20).Fetch(articles),

				ProductTypes = new ProductTypeQuery().Fetch(articles),
				Applications = new ApplicationQuery().Fetch(articles),
				MountingTypes = new MountingTypesQuery().Fetch(articles),
				LampTypes = new LampTypeQuery().Fetch(articles),
				Sockets = new SocketQuery().Fetch(articles),
				LightColours = new LightColourQuery().Fetch(articles),
				LightDistributions = new DcLightDistributionQuery().Fetch(articles),
				LightDistributionTypes = new LumDistTypeQuery().Fetch(articles),
				Shapes = new DcShapeQuery().Fetch(articles),
				Ip = new IpQuery().Fetch(articles),
				Ik = new IkQuery().Fetch(articles),
				Labels = new LabelQuery().Fetch(articles),
				EmergencyPowerSupplies = new EmergencyLightingPowerSupplyQuery().Fetch(articles)
			};

			// Every helper returns the model instance it was given, so reassigning model never
			// swaps the object; it only carries the same model down the chain.
			model = AddEmergencyLighting(model, articles);
			model = AddCalculatedLightColors(model, articles);
			model = AddColorTemperatures(model, articles);
			model = AddCri(model, articles);
			model = AddPowers(model, articles);
			model = AddFluxes(model, articles);
			model = AddEfficacy(model, articles);
			model = AddDimensions(model, articles);
			model = AddInstallationDimensions(model, articles);

			return model;
		}

		private SearchPossibilities AddEmergencyLighting(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var emergencyLightings = new EmergencyLightingQuery().Fetch(articles);
			// ToDictionary throws ArgumentException on a repeated key, so the fetched pairs must
			// hold at most one entry per key.
			model.EmergencyLighting = emergencyLightings.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

			return model;
		}

		private SearchPossibilities AddCalculatedLightColors(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var calculatedLightColours = new CalculatedLightColourQuery().Fetch(articles);
			// The query's HashSet drops repeated key/label pairs, and GetTranslatedValue gives one
			// label per key, so each category reaches ToDictionary once.
			model.CalculatedLightColours = calculatedLightColours.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

			return model;
		}

		private SearchPossibilities AddColorTemperatures(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var colourTemperatures = new ColourTemperatureQuery().Fetch(articles);
			// With no temperatures the range falls back to 0–0; otherwise values such as 3000,
			// 4000 and 2700 give 2700–4000.
			var colourTemperatureRange = new Models.Filter.Range<int>(
				colourTemperatures.Any() ? colourTemperatures.Min() : 0,
				colourTemperatures.Any() ? colourTemperatures.Max() : 0);

			model.ColorTemperatures = colourTemperatureRange;
			return model;
		}

		private SearchPossibilities AddCri(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var colourRenderingIndices = new ColourRenderingIndexQuery().Fetch(articles);

			// CRI is reduced to one number, the highest index found, rather than a range; it stays
			// 0 when the query returns nothing.
			var cri = 0;
			if (colourRenderingIndices.Any())
				cri = colourRenderingIndices.Max();
			
			model.ColorRenderingIndex = cri;

			return model;
		}

		private SearchPossibilities AddPowers(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			// Both ranges start at 0–0, so an empty query result is reported as a 0–0 range.
			var articleRanges = new Models.Filter.Range<double>(0, 0);
			var lampRanges = new Models.Filter.Range<double>(0, 0);

			var articlePowers = new ArticlePowerQuery().Fetch(articles);
			if (articlePowers.Any())
			{
				// For example, article powers of 12.5, 40 and 28 give a TotalPower range of
				// 12.5–40.
				var minMax = new
				{
					Min = articlePowers.Min(),
					Max = articlePowers.Max()
				};

				articleRanges = new Models.Filter.Range<double>(minMax.Min, minMax.Max);
			}

			var lampPowers = new LampPowerQuery().Fetch(articles);
			if (lampPowers.Any())
			{
				var minMax = new
				{
					Min = lampPowers.Min(),
					Max = lampPowers.Max()
				};

				lampRanges = new Models.Filter.Range<double>(minMax.Min, minMax.Max);
			}

			// TotalPower comes from the article-level query and LampPower from the lamp-level
			// query; the two are never merged.
			model.TotalPower = articleRanges;
			model.LampPower = lampRanges;
			return model;
		}

		private SearchPossibilities AddFluxes(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var articleRanges = new Models.Filter.Range<double>(0, 0);
			var lampRanges = new Models.Filter.Range<double>(0, 0);

			var articleFluxes = new ArticleFluxQuery().Fetch(articles);
			if (articleFluxes.Any())
			{
				var minMax = new
				{
					Min = articleFluxes.Min(),
					Max = articleFluxes.Max()
				};

				articleRanges = new Models.Filter.Range<double>(minMax.Min, minMax.Max);
			}

			// Unlike the other results in this class, lamp fluxes are copied to a list before Any,
			// Min and Max run over them.
			var lampFluxes = new LampFluxQuery().Fetch(articles).ToList();
			if (lampFluxes.Any())
			{
				var minMax = new
				{
					Min = lampFluxes.Min(),
					Max = lampFluxes.Max()
				};

				lampRanges = new Models.Filter.Range<double>(minMax.Min, minMax.Max);
			}

			// As with power, the article-level values become TotalFlux and the lamp-level values
			// become LampFlux, each defaulting to 0–0.
			model.TotalFlux = articleRanges;
			model.LampFlux = lampRanges;
			return model;
		}

		private SearchPossibilities AddEfficacy(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			// Efficacy has only an article-level query, so a single range is built, again
			// defaulting to 0–0.
			var articleRanges = new Models.Filter.Range<double>(0, 0);
			
			var efficacies = new EfficacyQuery().Fetch(articles);
			if (efficacies.Any())
			{
				var minMax = new
				{
					Min = efficacies.Min(),
					Max = efficacies.Max()
				};

				articleRanges = new Models.Filter.Range<double>(minMax.Min, minMax.Max);
			}

			model.Efficacy = articleRanges;
			return model;
		}

		private SearchPossibilities AddDimensions(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var articleWidths = new ArticleWidthQuery().Fetch(articles);
			var articleHeights = new ArticleHeightQuery().Fetch(articles);
			var articleLengths = new ArticleLengthQuery().Fetch(articles);

			// Unlike the power and flux helpers, each dimension is assigned only when values
			// exist; with none, the property keeps the value it had on entry. For example, widths
			// of 600 and 1200 give a Width of 600–1200.
			if (articleWidths.Any())
				model.Width = new Models.Filter.Range<double>(articleWidths.Min(), articleWidths.Max());

			if (articleHeights.Any())
				model.Height = new Models.Filter.Range<double>(articleHeights.Min(), articleHeights.Max());

			if (articleLengths.Any())
				model.Length = new Models.Filter.Range<double>(articleLengths.Min(), articleLengths.Max());

			return model;
		}

		private SearchPossibilities AddInstallationDimensions(SearchPossibilities model, IEnumerable<Dial.PlugInComponents.Model.Article> articles)
		{
			var articleWidths = new ArticleInstallationWidthQuery().Fetch(articles);
			var articleDepths = new ArticleInstallationDepthQuery().Fetch(articles);
			var articleLengths = new ArticleInstallationLengthQuery().Fetch(articles);

			// Follows the AddDimensions pattern with depth in place of height, and each
			// installation range is set only when its own query returns values.
			if (articleWidths.Any())
				model.InstallationWidth = new Models.Filter.Range<double>(articleWidths.Min(), articleWidths.Max());
			
			if (articleDepths.Any())
				model.InstallationDepth = new Models.Filter.Range<double>(articleDepths.Min(), articleDepths.Max());

			if (articleLengths.Any())
				model.InstallationLength = new Models.Filter.Range<double>(articleLengths.Min(), articleLengths.Max());
			
			return model;
		}
	}
}
