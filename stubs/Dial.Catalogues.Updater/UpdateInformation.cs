// Stand-in for Dial.Catalogues.Updater, the maker's catalogue updater library: what the catalogue
// hands to the updater program, written as XML. The maker's XML layout is not known here; the
// plainest form is written: one element per property, one Database element per database.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dial.Catalogues.Updater
{
    public class UpdateInformation
    {
        public string CatalogueExecutablePath { get; set; } = string.Empty;
        public string CatalogueStartupArguments { get; set; } = string.Empty;
        public string CatalogueUpdateInformationUrl { get; set; } = string.Empty;
        public IEnumerable<DatabaseUpdateInformation> DatabaseUpdateInformation { get; set; } = new List<DatabaseUpdateInformation>();
        public string ErrorLogPath { get; set; } = string.Empty;
    }

    public class DatabaseUpdateInformation
    {
        public string CatalogueDatabaseUpdateIndexUrl { get; set; } = string.Empty;
        public string DatabasePath { get; set; } = string.Empty;
        public string UpdateLabel { get; set; } = string.Empty;
        public string UpdateFolderPath { get; set; } = string.Empty;
    }
}

namespace Dial.Catalogues.Updater.Xml
{
    public class UpdateXmlBuilder
    {
        private readonly UpdateInformation _information;

        public UpdateXmlBuilder(UpdateInformation information)
        {
            _information = information;
        }

        public void Create(string path)
        {
            new XDocument(new XElement(nameof(UpdateInformation),
                new XElement(nameof(UpdateInformation.CatalogueExecutablePath), _information.CatalogueExecutablePath),
                new XElement(nameof(UpdateInformation.CatalogueStartupArguments), _information.CatalogueStartupArguments),
                new XElement(nameof(UpdateInformation.CatalogueUpdateInformationUrl), _information.CatalogueUpdateInformationUrl),
                new XElement(nameof(UpdateInformation.ErrorLogPath), _information.ErrorLogPath),
                new XElement(nameof(UpdateInformation.DatabaseUpdateInformation), _information.DatabaseUpdateInformation.Select(database =>
                    new XElement("Database",
                        new XElement(nameof(DatabaseUpdateInformation.CatalogueDatabaseUpdateIndexUrl), database.CatalogueDatabaseUpdateIndexUrl),
                        new XElement(nameof(DatabaseUpdateInformation.DatabasePath), database.DatabasePath),
                        new XElement(nameof(DatabaseUpdateInformation.UpdateLabel), database.UpdateLabel),
                        new XElement(nameof(DatabaseUpdateInformation.UpdateFolderPath), database.UpdateFolderPath))))))
                .Save(path);
        }
    }
}
