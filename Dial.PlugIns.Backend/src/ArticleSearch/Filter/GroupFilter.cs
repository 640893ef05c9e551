/*
 * Matches an article whose elements in one numbered group share a name with the selected values.
 * An unset selection passes everything, and an article lacking that group or its elements fails.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class GroupFilter : IFilter
	{
		private readonly List<string> _selectedGroups;
		private readonly string _group;

		public GroupFilter(List<string> selectedGroups, int groupNumber)
		{
			_selectedGroups = selectedGroups;
			// Builds the dictionary key used to find this group on the article, e.g. groupNumber 7
			// gives "Group7".
			_group = $"Group{groupNumber}";
		}

		public bool IsMatch(Article article)
		{
			if (_selectedGroups == null || !_selectedGroups.Any() || _selectedGroups.All(string.IsNullOrEmpty))
			{
				return true;
			}

			// An active selection rejects articles with no entry, or no elements, under the key.
			// Without this check the indexer below would throw on a missing key.
			if (!article.Groups.ContainsKey(_group) || !article.Groups[_group].Elements.Any())
			{
				return false;
			}

			// Element names are compared with the selection by case-sensitive equality, and one
			// shared name is enough.
			return article.Groups[_group].Elements.Select(e => e.Value.Name).Intersect(_selectedGroups).Any();
		}
	}
}
