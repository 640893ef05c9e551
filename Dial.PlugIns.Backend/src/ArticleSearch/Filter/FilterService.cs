/*
 * Narrows an article list to those that satisfy every search criterion at once. One filter object
 * is built per criterion, including twenty group filters, and each is then reused for every
 * article. The filters are chained as LINQ Where clauses, which gives a logical AND of all of
 * them. Nothing is evaluated until ToList runs. Each article is then tested against the filters in
 * the listed order, and testing stops at the first filter that rejects it.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	public class FilterService
	{
		/// <summary>
		/// The service keeps no state, so one instance can filter any number of lists.
		/// </summary>
		public FilterService() { }

		/// <summary>
		/// Returns a new list and leaves the input list unchanged. An empty input yields an empty
		/// result. A null searchCriteria throws at the first property read, and a null article list
		/// throws when the first Where is applied.
		/// </summary>
		public List<Article> FilterArticles(List<Article> articles, SearchCriteria searchCriteria)
		{
			// Every filter is built here, before the query, so its constructor runs once per call
			// rather than once per article.
			ApplicationFilter applicationFilter = new ApplicationFilter(searchCriteria.Application);
			// Only the colour temperature filter receives the whole article list as well as its
			// criterion.
			CctFilter cctFilter = new CctFilter(searchCriteria.ColourTemperature, articles);
			CriFilter criFilter = new CriFilter(searchCriteria.Cri);
			DimensionsHeightFilter dimensionsHeightFilter = new DimensionsHeightFilter(searchCriteria.Height);
			DimensionsLengthFilter dimensionsLengthFilter = new DimensionsLengthFilter(searchCriteria.Length);
			DimensionsWidthFilter dimensionsWidthFilter = new DimensionsWidthFilter(searchCriteria.Width);
			EmergencyLightingFilter emergencyLightingFilter = new EmergencyLightingFilter(searchCriteria.EmergencyLightingProperties);
			EmergencyLightingPowerSupplyFilter emergencyLightingPowerSupplyFilter = new EmergencyLightingPowerSupplyFilter(searchCriteria.EmergencyPowerSupply);
			// The second argument picks the article group key, so 1 becomes "Group1". Criteria
			// Group1 to Group20 must stay paired with numbers 1 to 20 in the same order.
			GroupFilter group1Filter = new GroupFilter(searchCriteria.Group1, 1);
			GroupFilter group2Filter = new GroupFilter(searchCriteria.Group2, 2);
			GroupFilter group3Filter = new GroupFilter(searchCriteria.Group3, 3);
			GroupFilter group4Filter = new GroupFilter(searchCriteria.Group4, 4);
			GroupFilter group5Filter = new GroupFilter(searchCriteria.Group5, 5);
			GroupFilter group6Filter = new GroupFilter(searchCriteria.Group6, 6);
			GroupFilter group7Filter = new GroupFilter(searchCriteria.Group7, 7);
			GroupFilter group8Filter = new GroupFilter(searchCriteria.Group8, 8);
			GroupFilter group9Filter = new GroupFilter(searchCriteria.Group9, 9);
			GroupFilter group10Filter = new GroupFilter(searchCriteria.Group10, 10);
			GroupFilter group11Filter = new GroupFilter(searchCriteria.Group11, 11);
			GroupFilter group12Filter = new GroupFilter(searchCriteria.Group12, 12);
			GroupFilter group13Filter = new GroupFilter(searchCriteria.Group13, 13);
			GroupFilter group14Filter = new GroupFilter(searchCriteria.Group14, 14);
			GroupFilter group15Filter = new GroupFilter(searchCriteria.Group15, 15);
			GroupFilter group16Filter = new GroupFilter(searchCriteria.Group16, 16);
			GroupFilter group17Filter = new GroupFilter(searchCriteria.Group17, 17);
			GroupFilter group18Filter = new GroupFilter(searchCriteria.Group18, 18);
			GroupFilter group19Filter = new GroupFilter(searchCriteria.Group19, 19);
			GroupFilter group20Filter = new GroupFilter(searchCriteria.Group20, 20);
			IkFilter ikFilter = new IkFilter(searchCriteria.Ik);
			InstallationDepthFilter installationDepthFilter = new InstallationDepthFilter(searchCriteria.InstallationDepth);
			InstallationLengthFilter installationLengthFilter = new InstallationLengthFilter(searchCriteria.InstallationLength);
			InstallationWidthFilter installationWidthFilter = new InstallationWidthFilter(searchCriteria.InstallationWidth);
			IpFilter ipFilter = new IpFilter(searchCriteria.Ip);
			LabelFilter labelFilter = new LabelFilter(searchCriteria.Label);
			LampFluxFilter lampFluxFilter = new LampFluxFilter(searchCriteria.LampFlux);
			LampPowerFilter lampPowerFilter = new LampPowerFilter(searchCriteria.LampPower);
			LampTypeFilter lampTypeFilter = new LampTypeFilter(searchCriteria.LampType);
			CalculatedLightColourFilter calculatedLightColourFilter = new CalculatedLightColourFilter(searchCriteria.CalculatedLightColour);
			LightColourFilter lightColourFilter = new LightColourFilter(searchCriteria.LightColour);
			LightDistributionFilter lightDistributionFilter = new LightDistributionFilter(searchCriteria.DcLightDistribution);
			LumDistTypeFilter lumDistTypeFilter = new LumDistTypeFilter(searchCriteria.LightDistributionType);
			TotalFluxFilter totalFluxFilter = new TotalFluxFilter(searchCriteria.TotalFlux);
			MountingTypeFilter mountingTypeFilter = new MountingTypeFilter(searchCriteria.MountingType);
			TotalPowerFilter totalPowerFilter = new TotalPowerFilter(searchCriteria.TotalPower);
			EfficacyFilter efficacyFilter = new EfficacyFilter(searchCriteria.Efficacy);
			ProductTypeFilter productTypeFilter = new ProductTypeFilter(searchCriteria.ProductType);
			RegionFilter regionFilter = new RegionFilter(searchCriteria.Region);
			ShapeFilter shapeFilter = new ShapeFilter(searchCriteria.Shape);
			SocketFilter socketFilter = new SocketFilter(searchCriteria.Socket);

			// Each Where adds one condition, so an article survives only if every IsMatch returns
			// true. To add a criterion, construct its filter above and append a Where here.
			// Placing a filter earlier changes only how often the later filters are called, not
			// which articles pass.
			IEnumerable<Article> filteredArticles = articles
				.Where(a => applicationFilter.IsMatch(a))
				.Where(a => cctFilter.IsMatch(a))
				.Where(a => criFilter.IsMatch(a))
				.Where(a => dimensionsHeightFilter.IsMatch(a))
				.Where(a => dimensionsLengthFilter.IsMatch(a))
				.Where(a => dimensionsWidthFilter.IsMatch(a))
				.Where(a => emergencyLightingFilter.IsMatch(a))
				.Where(a => emergencyLightingPowerSupplyFilter.IsMatch(a))
				.Where(a => group1Filter.IsMatch(a))
				.Where(a => group2Filter.IsMatch(a))
				.Where(a => group3Filter.IsMatch(a))
				.Where(a => group4Filter.IsMatch(a))
				.Where(a => group5Filter.IsMatch(a))
				.Where(a => group6Filter.IsMatch(a))
				.Where(a => group7Filter.IsMatch(a))
				.Where(a => group8Filter.IsMatch(a))
				.Where(a => group9Filter.IsMatch(a))
				.Where(a => group10Filter.IsMatch(a))
				.Where(a => group11Filter.IsMatch(a))
				.Where(a => group12Filter.IsMatch(a))
				.Where(a => group13Filter.IsMatch(a))
				.Where(a => group14Filter.IsMatch(a))
				.Where(a => group15Filter.IsMatch(a))
				.Where(a => group16Filter.IsMatch(a))
				.Where(a => group17Filter.IsMatch(a))
				.Where(a => group18Filter.IsMatch(a))
				.Where(a => group19Filter.IsMatch(a))
				.Where(a => group20Filter.IsMatch(a))
				.Where(a => ikFilter.IsMatch(a))
				.Where(a => installationDepthFilter.IsMatch(a))
				.Where(a => installationLengthFilter.IsMatch(a))
				.Where(a => installationWidthFilter.IsMatch(a))
				.Where(a => ipFilter.IsMatch(a))
				.Where(a => labelFilter.IsMatch(a))
				.Where(a => lampFluxFilter.IsMatch(a))
				.Where(a => lampPowerFilter.IsMatch(a))
				.Where(a => lampTypeFilter.IsMatch(a))
				.Where(a => calculatedLightColourFilter.IsMatch(a))
				.Where(a => lightColourFilter.IsMatch(a))
				.Where(a => lightDistributionFilter.IsMatch(a))
				.Where(a => lumDistTypeFilter.IsMatch(a))
				.Where(a => totalFluxFilter.IsMatch(a))
				.Where(a => mountingTypeFilter.IsMatch(a))
				.Where(a => totalPowerFilter.IsMatch(a))
				.Where(a => efficacyFilter.IsMatch(a))
				.Where(a => productTypeFilter.IsMatch(a))
				.Where(a => regionFilter.IsMatch(a))
				.Where(a => shapeFilter.IsMatch(a))
				.Where(a => socketFilter.IsMatch(a));

			// ToList runs the deferred query once and fixes the result. Filter work happens here,
			// not when the chain is built.
			return filteredArticles.ToList();
		}
	}
}
