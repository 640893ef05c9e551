using System.Collections.Generic;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The filters of a product in the legacy API and the relations between them.
    /// </summary>
    public class FilterController
    {
        private readonly List<FilterObj> _filterObjs = new List<FilterObj>();

        private readonly List<FilterRelationObj> _filterRelationObjs = new List<FilterRelationObj>();

        public void AddFilterObj(FilterObj filterObj)
        {
            _filterObjs.Add(filterObj);
        }

        public void AddFilterRelationObj(FilterRelationObj filterRelationObj)
        {
            _filterRelationObjs.Add(filterRelationObj);
        }
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class FilterControllerClass : FilterController
    {
    }
}
