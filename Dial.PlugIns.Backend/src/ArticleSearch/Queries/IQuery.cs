using Dial.PlugInComponents.Model;
using System.Collections.Generic;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries
{
    /// <summary>
    /// Implementing this interface allows to fetch a value from a <see cref="Article"/> object by any means.
    /// The query implementation is free to implement some form of caching in the data context and therefore
    /// the arguments are kept as small as possible.
    /// </summary>
    /// <typeparam name="TResult">The result type. Make sure that this type has the <see cref="ValueType.GetHashCode"/> value</typeparam>
    public interface IQuery<TResult>
    {
        /// <summary>
        /// Get all possible values this query may return for each article.
        /// Each <see cref="Article"/> can contain also sub-articles, the query instructs what can be retrieved from those
        /// and strips them out.<para></para>
        /// </summary>
        /// <param name="dataContext">A list of articles to search in</param>
        /// <returns>A set of unique items returned. There can also be <c>null</c> values</returns>
        HashSet<TResult> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext);
    }
}
