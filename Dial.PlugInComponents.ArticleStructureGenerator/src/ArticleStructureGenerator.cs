using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugInComponents
{
    /// <summary>
    /// Reads the search table, SearchTable(lcid) beside Catalogue.dxb, into the flat article model.
    /// The maker's format is not known here, so the table is plain XML of that model:
    /// <code>
    /// &lt;SearchTable&gt;
    ///   &lt;Region Id="1" Name="EU" /&gt;
    ///   &lt;Article NodeId="101" Name="Cube" Flux="2000" Picture="201" Ldc="202" ...&gt;
    ///     &lt;Region Id="1" /&gt;
    ///     &lt;Group Key="Group1"&gt;&lt;Element Id="11" Name="Panels" SortNo="1" /&gt;&lt;/Group&gt;
    ///     &lt;Lamps ColorTemperature="3000" Flux="2000" ... /&gt;
    ///     &lt;Modules TotalLoad="12"&gt;&lt;Channels&gt;&lt;Lamp ColorTemperature="2700" ... /&gt;&lt;/Channels&gt;&lt;/Modules&gt;
    ///     &lt;ProductTypeName&gt;Panel&lt;/ProductTypeName&gt;
    ///   &lt;/Article&gt;
    /// &lt;/SearchTable&gt;
    /// </code>
    /// A value property is the attribute of its name (invariant culture), a text missing there reads
    /// as empty; each item of a list is a child element named after the list, a text item by its
    /// content; an article's regions and groups are Region and Group children as shown. Node and
    /// file ids are those of the catalogue database, and a colour temperature is the kelvin digits.
    /// </summary>
    public class ArticleStructureGenerator
    {
        private readonly string _searchTablePath;

        public ConcurrentDictionary<int, Article> Articles { get; private set; }

        public ConcurrentDictionary<int, Region> Regions { get; private set; }

        /// <summary>
        /// Raised once Articles and Regions hold the read table.
        /// </summary>
        public event Action StructureCreated;

        public ArticleStructureGenerator(string searchTablePath)
        {
            _searchTablePath = searchTablePath;
        }

        public void ReadArticles(bool asynchronous)
        {
            if (asynchronous)
            {
                Task.Run(Read);
            }
            else
            {
                Read();
            }
        }

        private void Read()
        {
            var table = XDocument.Load(_searchTablePath).Root;
            var regions = new ConcurrentDictionary<int, Region>(
                table.Elements("Region").ToDictionary(r => (int)r.Attribute("Id"), r => new Region { Name = (string)r.Attribute("Name") }));
            var articles = new ConcurrentDictionary<int, Article>();

            foreach (var element in table.Elements("Article"))
            {
                var article = (Article)Read(typeof(Article), element);
                foreach (var regionId in element.Elements("Region").Select(r => (int)r.Attribute("Id")))
                {
                    article.Regions.Add(regions[regionId]);
                    regions[regionId].UsedInArticles.Add(article);
                }

                foreach (var group in element.Elements("Group"))
                {
                    article.Groups[(string)group.Attribute("Key")] = new Group
                    {
                        Elements = group.Elements("Element").ToDictionary(e => (int)e.Attribute("Id"), e => (GroupElement)Read(typeof(GroupElement), e))
                    };
                }

                articles[article.NodeId] = article;
            }

            Articles = articles;
            Regions = regions;
            StructureCreated?.Invoke();
        }

        private static object Read(Type type, XElement element)
        {
            var item = Activator.CreateInstance(type);
            foreach (var property in type.GetProperties())
            {
                var propertyType = property.PropertyType;
                if (propertyType == typeof(string) || propertyType.IsValueType)
                {
                    var value = (string)element.Attribute(property.Name);
                    if (value != null || propertyType == typeof(string))
                    {
                        property.SetValue(item, Convert.ChangeType(value ?? string.Empty, propertyType, CultureInfo.InvariantCulture));
                    }
                }
                else if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var itemType = propertyType.GetGenericArguments()[0];
                    var list = (IList)property.GetValue(item);
                    foreach (var child in element.Elements(property.Name))
                    {
                        list.Add(itemType == typeof(string) ? child.Value : Read(itemType, child));
                    }
                }
                else if (element.Element(property.Name) is XElement child)
                {
                    property.SetValue(item, Read(propertyType, child));
                }
            }

            return item;
        }
    }
}
