using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dial.FilepathGenerator.GenerationPattern;
using Dial.PhotometrySuite.Core.Public;
using Structure;
using static Dial.PhotometrySuite.Import.Module;

namespace Dial.IESTM33.Parsing
{
    /// <summary>
    /// Writes IES TM-33-23 XML documents (root IESTM33-22, version 1.1) of an article: one per lamp
    /// configuration (a light-emitting object's main or optional lamp data) of each data item,
    /// with the intensities of the item's photometry for that configuration's lamp flux. Sizes
    /// are in mm, as the photometry file gives them; texts in the default language 0.
    /// </summary>
    public class IESTM33Exporter
    {
        /// <summary>
        /// The article brings its photometry files, so the catalogue database is not read again.
        /// </summary>
        public IESTM33Exporter(DBA dba)
        {
        }

        /// <summary>
        /// filenamePattern names each file: "&lt;Article_Name&gt;", "&lt;Article_Number&gt;" and
        /// "&lt;Lamp_Name&gt;" (of the lamp or module) are filled in, ".xml" is added. A photometry that
        /// can't be read throws.
        /// </summary>
        public void ExportIESTM33s(Article article, string folder, string filenamePattern)
        {
            foreach (var leo in ULDEngine.GetDataItems(article).Select(ULDEngine.GetLEO))
            {
                var data = CreatePhotometryParser(LorReturnMode.Automatic).Parse(new MemoryStream(leo.Photometry.BinaryContent), false);
                foreach (var lampData in new[] { leo.LampData }.Concat(leo.LampDataOptionals).Where(l => l?.Lamp != null || l?.Module != null))
                {
                    var lampName = lampData.Lamp != null ? lampData.Lamp.GetName(0) : lampData.Module.GetName(0);
                    var filename = filenamePattern.Replace("<Article_Name>", article.GetName(0))
                                                  .Replace("<Article_Number>", article.GetNumber(0))
                                                  .Replace("<Lamp_Name>", lampName);
                    CreateDocument(article, data, lampData, lampName).Save(Path.Combine(folder, FilenamePattern.ReplaceInvalidCharacters(filename) + ".xml"));
                }
            }
        }

        /// <summary>
        /// Quantity is the equipment's number of lamps or modules; lumens and watts are for all of
        /// them. A module's lumens sum its channels' lamps; its watts are its total load, or its
        /// channels' lamp power when no load is given. A relative photometry (cd/klm) is scaled to
        /// the lumens.
        /// </summary>
        private static XDocument CreateDocument(Article article, IPhotometryData data, LampData lampData, string lampName)
        {
            var lamps = lampData.Lamp != null
                ? new[] { (Count: 1, Lamp: lampData.Lamp) }
                : lampData.Module.Channels.Select(c => (Count: c.Equipment.NoLamps, c.Lamp)).ToArray();
            var quantity = lampData.Equip.NoLamps;
            var lumens = quantity * lamps.Sum(l => l.Count * l.Lamp.LampData.Flux);
            var watts = lampData.Lamp != null ? lampData.Equip.TotalLoad
                : quantity * (lampData.Module.TotalLoad > 0 ? lampData.Module.TotalLoad : lamps.Sum(l => l.Count * l.Lamp.LampData.Power));
            var ccts = lamps.Select(l => l.Lamp.LampData.ColorTemperature?.TrimEnd('k', 'K'))
                            .Where(t => int.TryParse(t, out _)).Select(int.Parse).ToList();
            var factor = data.IsAbsolutePhotometry ? 1 : lumens / 1000;

            var intensity = new XElement("LuminousIntensity",
                new XElement("AbsolutePhotometry", data.IsAbsolutePhotometry),
                new XElement("Symm", data.CCount == 1 ? "Symm_Full" : "Symm_None"),
                new XElement("NumberMeasured", data.Intensities.Length),
                new XElement("NumberHorz", data.CCount),
                new XElement("NumberVert", data.GCount));
            for (var c = 0; c < data.CCount; c++)
            {
                for (var g = 0; g < data.GCount; g++)
                {
                    intensity.Add(new XElement("IntData", new XAttribute("h", data.CAngles[c]), new XAttribute("v", data.GAngles[g]), data.Intensities[c * data.GCount + g] * factor));
                }
            }

            var emitter = new XElement("Emitter",
                new XElement("Quantity", quantity),
                new XElement("Description", lampName),
                new XElement("RatedLumens", lumens),
                new XElement("InputWattage", watts));
            if (ccts.Count > 0)
            {
                emitter.Add(new XElement("ColorTemperature", ccts.Min() == ccts.Max()
                    ? new[] { new XElement("FixedCCT", ccts[0]) }
                    : new[] { new XElement("MinCCT", ccts.Min()), new XElement("MaxCCT", ccts.Max()) }));
            }
            emitter.Add(new XElement("LuminousData", intensity, new XElement("LuminousFlux", data.Calculations.IntegratedFluxes.NormalizedSum * factor)));

            return new XDocument(new XElement("IESTM33-22",
                new XElement("Version", "1.1"),
                new XElement("Header",
                    new XElement("Manufacturer", data.Manufacturer),
                    new XElement("CatalogNumber", article.GetNumber(0)),
                    new XElement("Description", article.GetName(0)),
                    new XElement("Laboratory", data.ReadModel.Metadata.Laboratory),
                    new XElement("ReportNumber", data.ReportNumber)),
                new XElement("Luminaire",
                    new XElement("Dimensions",
                        new XElement("Length", data.LuminaireLength),
                        new XElement("Width", data.LuminaireWidth),
                        new XElement("Height", data.LuminaireHeight)),
                    new XElement("NumEmitter", 1)),
                new XElement("Equipment", new XElement("Gonioradiometer", new XElement("Type", "CIE_C"))),
                emitter));
        }
    }
}
