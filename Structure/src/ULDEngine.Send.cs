using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dial.Ralneren.LuminaireDataTools;
using UldProductObj = Dial.Ralneren.UnifiedLuminaireData.Product;

namespace Structure
{
    public static partial class ULDEngine
    {
        /// <summary>
        /// Builds the luminaire file through the host's ULDCreator: the product with the article's
        /// default texts and the maker named in its photometry, then for each data item a data item
        /// with one light-emitting object (an emergency one where its surface is), the photometry
        /// loaded from the article's file and the object's main lamp data. The product goes to the
        /// host's open project; a refusal throws.
        /// </summary>
        public static void CreateULDAndSendToProject(Article article, bool asynchronous)
        {
            if (asynchronous)
            {
                Task.Run(() => SendToProject(article));
            }
            else
            {
                SendToProject(article);
            }
        }

        private static void SendToProject(Article article)
        {
            var folder = Directory.CreateTempSubdirectory("ULDEngine");
            try
            {
                using (var creator = new ULDCreatorClass())
                {
                    CreateProduct(creator, article, folder.FullName);
                    if (creator.SendToProject() != 0)
                    {
                        throw new InvalidOperationException("The host program did not take the luminaire.");
                    }
                }
            }
            finally
            {
                folder.Delete(true);
            }
        }

        /// <summary>
        /// The product that SendToProject hands to the host, built through the creator; the
        /// photometry files are written to folder.
        /// </summary>
        internal static UnifiedLuminaireDataTools.Abstract.IUldProduct CreateProduct(ULDCreatorClass creator, Article article, string folder)
        {
            var product = ((UldProductObj)creator.CreateProduct()).UldProduct;
            product.ArticleId = article.ID;
            product.Texts[0].ArticleName = article.GetName(0) ?? string.Empty;
            product.Texts[0].ArticleNo = product.Texts[0].OrderNo = article.GetNumber(0) ?? string.Empty;

            foreach (var dataItem in GetDataItems(article))
            {
                var leo = GetLEO(dataItem);
                // The creator reads the photometry from a file; the extension tells its format.
                var photometryPath = Path.Combine(folder, leo.Photometry.ID + Path.GetExtension(leo.Photometry.FileName));
                System.IO.File.WriteAllBytes(photometryPath, leo.Photometry.BinaryContent);

                creator.CreateDataItem();
                creator.AddDataItem();
                creator.CreateLightEmittingObj();
                if (leo.LightEmittingSurface.Emergency)
                {
                    creator.AddEmergencyLightEmittingObj();
                }
                else
                {
                    creator.AddLightEmittingObj();
                }

                // The object just added is the last of its list in the product's last data item.
                var uldDataItem = product.DataItems.Last();
                var uldLeo = (leo.LightEmittingSurface.Emergency ? uldDataItem.EmergencyLightEmittingObjs : uldDataItem.LightEmittingObjs).Last();
                // Added before it is loaded, so the load also sizes the object and its data item.
                creator.CreatePhotometricObj();
                creator.AddPhotometricObj();
                creator.LoadPhotometricObjFromFile(photometryPath);
                product.Manufacturer = uldLeo.PhotometricObject.Manufacturer;

                if (leo.LampData != null)
                {
                    // The catalogue's lamp data replaces the photometry file's.
                    uldLeo.LampDatas.Clear();
                    creator.CreateLampData();
                    creator.AddLampData();
                    FillLampData(uldLeo.LampDatas.Last(), leo.LampData);
                }
            }

            return product;
        }

        /// <summary>
        /// Flux and load for all lamps of the equipment; a module's flux is that of its channels.
        /// </summary>
        private static void FillLampData(UnifiedLuminaireDataTools.Abstract.LampData.IUldLampData uldLampData, LampData lampData)
        {
            uldLampData.NoLamps = lampData.Equip.NoLamps;
            uldLampData.TotalLoad = lampData.Equip.TotalLoad;
            if (lampData.Lamp != null)
            {
                uldLampData.Texts[0].Name = lampData.Lamp.GetName(0) ?? string.Empty;
                uldLampData.TotalFlux = lampData.Equip.NoLamps * lampData.Lamp.LampData.Flux;
                uldLampData.ColorTemperature = int.TryParse(lampData.Lamp.LampData.ColorTemperature?.TrimEnd('k', 'K'), out var cct) ? cct : 0;
            }
            else if (lampData.Module != null)
            {
                uldLampData.Texts[0].Name = lampData.Module.GetName(0) ?? string.Empty;
                uldLampData.TotalFlux = lampData.Equip.NoLamps * lampData.Module.Channels.Sum(c => c.Equipment.NoLamps * c.Lamp.LampData.Flux);
            }
        }
    }
}
