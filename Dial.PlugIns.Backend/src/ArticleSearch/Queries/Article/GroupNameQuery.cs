/*
 * Gathers the names of all elements in one numbered group across every article that has it; group
 * 3, for example, reads the Groups entry keyed "Group3". Names are sorted by SortNo and then Name
 * before going into a set, so a name repeated in several articles is kept once.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    public class GroupNameQuery : IQuery<string>
    {
        private readonly string _groupIdentifier;

        public GroupNameQuery(int groupNumber)
        {
            _groupIdentifier = string.Format("Group{0}", groupNumber);
        }
        
        private IEnumerable<string> GetGroupElements(List<Dial.PlugInComponents.Model.Article> articles)
        {
            // When no article holds the group, an empty list comes back and Fetch returns an empty
            // set.
            if (articles.Any(a => a.Groups.ContainsKey(_groupIdentifier)))
            {
                return articles.Where(a => a.Groups.ContainsKey(_groupIdentifier))
                    .SelectMany(a => a.Groups[_groupIdentifier].Elements.Values).OrderBy(x => x.SortNo).ThenBy(x => x.Name).Select(e => e.Name);
            }

            return new List<string>();
        }

        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(GetGroupElements(dataContext.ToList()));
        }
    }
}
