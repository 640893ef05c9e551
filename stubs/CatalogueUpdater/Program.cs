// Stand-in for the maker's CatalogueUpdater program, which the catalogue starts as
// "CatalogueUpdater -xml <file>" to download and install database updates. No update server
// exists here: this program reads the update XML (Dial.Catalogues.Updater's UpdateXmlBuilder) and
// starts the catalogue again; a failure is written to the XML's error log.
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;

namespace CatalogueUpdater
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var information = XDocument.Load(args[Array.IndexOf(args, "-xml") + 1]).Root!;
            try
            {
                Process.Start(new ProcessStartInfo((string)information.Element("CatalogueExecutablePath")!, (string)information.Element("CatalogueStartupArguments")!));
                return 0;
            }
            catch (Exception ex)
            {
                var errorLogPath = (string)information.Element("ErrorLogPath")!;
                Directory.CreateDirectory(Path.GetDirectoryName(errorLogPath)!);
                File.AppendAllText(errorLogPath, DateTime.Now + " " + ex + Environment.NewLine);
                return 1;
            }
        }
    }
}
