/*
 * Fills unified luminaire objects (product, data item, light-emitting object, lamp data and
 * photometric object) from data read from a photometry file, and merges a 3D model description
 * into a data item. The public Enrich overloads share three private helpers: EnrichDataItemBase
 * sets the item's shape and its size in metres, EnrichLeoBase sets the emitting area, its heights
 * and one lamp per equipment entry, and EnrichPhotometricObjBase copies angles, intensities and
 * flux ratios. Every photometric value is read from the first LEO of the read model, so that list
 * must hold at least one entry. Direct ratios that are all zero are calculated through a
 * calculator created by the injected factory. Article ids are a CRC32 over identifying text,
 * dimensions and the first LEO's photometry.
 */
using System;
using System.Linq;
using System.Text;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.Public;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Extensions;
using M3DToolBox.Abstract;
using M3DToolBox.Abstract.DataItem;
using M3DToolBox.Abstract.Enums;
using M3DToolBox.Abstract.LEO;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;
using MathFunctions = UnifiedLuminaireDataTools.Extensions.MathFunctions;
using M3dShape2D = M3DToolBox.Abstract.Enums.Shape2D;
using Shape3dCodes = UnifiedLuminaireDataTools.Abstract.DataItem.Shape3dCodes;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Apart from static state, an instance holds only the factory, so one instance can enrich any
    /// number of objects.
    /// </summary>
    public sealed class UldObjectEnricher : LuminaireDataTools.Abstracts.IUldObjectEnricher
    {
        /// <summary>
        /// Filled on the first read of DefaultInstance, using the default photometry suite factory.
        /// </summary>
        private static LuminaireDataTools.Abstracts.IUldObjectEnricher _defaultInstance;
        /// <summary>
        /// Used only by CalculateDirectRatios, when a file carries no direct ratios.
        /// </summary>
        private readonly LuminaireDataTools.Abstracts.IPhotometrySuiteFactory _factory;
        public static LuminaireDataTools.Abstracts.IUldObjectEnricher DefaultInstance => _defaultInstance ?? (_defaultInstance = new LuminaireDataTools.Impl.UldObjectEnricher(LuminaireDataTools.Impl.PhotometrySuiteFactory.DefaultInstance));
        /// <summary>
        /// The factory is stored as given. Nothing calls it until direct ratios must be calculated.
        /// </summary>
        public UldObjectEnricher(LuminaireDataTools.Abstracts.IPhotometrySuiteFactory factory)
        {
            _factory = factory;
        }
        /// <summary>
        /// The product's first text entry must already exist. Name and number are copied only when
        /// non-blank, so existing texts survive empty fields. The manufacturer is copied even when
        /// blank.
        /// </summary>
        public void Enrich(UnifiedLuminaireDataTools.Abstract.IUldProduct product, Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData, FileType fileType)
        {
            product.Manufacturer = photometryData.ReadModel.Manufacturer;
            if (!string.IsNullOrWhiteSpace(photometryData.ReadModel.ProductName))
            {
                product.Texts[0].ArticleName = photometryData.ReadModel.ProductName;
            }
            if (!string.IsNullOrWhiteSpace(photometryData.ReadModel.ProductNumber))
            {
                // The one product number serves as both article number and order number.
                product.Texts[0].ArticleNo = photometryData.ReadModel.ProductNumber;
                product.Texts[0].OrderNo = photometryData.ReadModel.ProductNumber;
            }
            product.ArticleId = GetArticleId(photometryData);
            // Reference plane and mounting are fixed values whatever the file holds: a ceiling
            // plane and pendant mounting with a default distance of 0.
            product.ReferencePlane = UnifiedLuminaireDataTools.Abstract.UldReferencePlanes.CeilingLuminaire;
            product.MountingType = UnifiedLuminaireDataTools.Abstract.UldMountingTypes.PendantMounting;
            product.DefaultMountingParams[UnifiedLuminaireDataTools.Abstract.UldMountingTypes.PendantMounting].DefaultDistance = 0;
            product.CreatorFlag = ToUldCreatorFlag(fileType);
            // Computed after every other assignment here, so the checksum is taken from the
            // enriched product.
            product.Checksum = product.CalculateChecksum();
        }
        /// <summary>
        /// Sets the name, the tilt rotation and the shared base values, then refines the shape from
        /// the resulting size and finally sets the article id.
        /// </summary>
        public void Enrich(IUldDataItem dataItem, Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData)
        {
            if (!string.IsNullOrWhiteSpace(photometryData.ReadModel.ProductName))
            {
                dataItem.Texts[0].ArticleName = photometryData.ReadModel.ProductName;
            }
            // Only the X component carries the measurement tilt; Y and Z are zero.
            dataItem.Rotation = new Vector3D(photometryData.ReadModel.Metadata.Tilt, 0, 0);
            EnrichDataItemBase(dataItem, photometryData, true, true);
            // Flat shapes are kept only when square. For example, length 1200 and width 300 give Y
            // 1.2 and X 0.3, which differ, so the shape becomes Box. Width 0 with length 600 has
            // already been widened to X = Y = 0.6 by the base and stays as it is. When both are
            // zero, X takes Y's zero, the two are equal and the shape is kept.
            switch (dataItem.Shape)
            {
                case Shape3dCodes.RectangleParallelepiped:
                case Shape3dCodes.Plate:
                case Shape3dCodes.Strip:
                    if (dataItem.Size.X.ApproxZero())
                    {
                        dataItem.Size.X = dataItem.Size.Y;
                    }
                    if (!MathFunctions.ApproxEquals(dataItem.Size.X, dataItem.Size.Y))
                    {
                        dataItem.Shape = Shape3dCodes.Box;
                    }
                    break;
            }
            dataItem.ArticleId = GetArticleId(photometryData);
        }
        /// <summary>
        /// Sets distribution type, position and shape from the flux split, then fills the LEO, its
        /// photometric object and its parent data item in that order. A null parent is skipped by
        /// EnrichDataItemBase.
        /// </summary>
        public void Enrich(UnifiedLuminaireDataTools.Abstract.LightEmittingObj.IUldLightEmittingObject leo, Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData, bool setShape)
        {
            Dial.PhotometrySuite.Core.Public.IntegratedFluxes integratedFluxes = photometryData.Calculations.IntegratedFluxes;
            // The fraction becomes a percentage: 0.995 gives 99.5, which is above 99, so Downward.
            // 0.5 gives Both.
            double downwardPercentage = integratedFluxes.GetDownwardPercentage() * 100;
            if (downwardPercentage > 99)
            {
                leo.DistType = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LumDistType.Downward;
            }
            else if (downwardPercentage < 1)
            {
                leo.DistType = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LumDistType.Upward;
            }
            else
            {
                leo.DistType = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LumDistType.Both;
            }
            // Z is in metres from the read model height. With height 80, a downward LEO sits at
            // 0.08, an upward one at 0 and a two-way one at 0.04.
            leo.Position.Z = leo.DistType == UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LumDistType.Downward ?
                photometryData.ReadModel.Height / 1000d :
                leo.DistType == UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LumDistType.Upward ? 0 : photometryData.ReadModel.Height / 1000d / 2d;
            leo.Shape2D = photometryData.ReadModel.Geometry == Dial.PhotometrySuite.Core.Public.LdtGeometry.CQuadrangular
                ? UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Rectangle
                : UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Circular;
            leo.Name = photometryData.ReadModel.ProductName;
            leo.IsAbsolutePhotometry = photometryData.ReadModel.Leos[0].IsAbsolutePhotometry;
            EnrichLeoBase(leo, photometryData);
            // Created when missing so that the base helper has an object to fill; an existing
            // object is updated in place.
            if (leo.PhotometricObject == null)
            {
                leo.PhotometricObject = new UnifiedLuminaireDataTools.Impl.Photometry.UldPhotometricObject();
            }
            EnrichPhotometricObjBase(leo.PhotometricObject, photometryData);
            EnrichDataItemBase(leo.Parent, photometryData, true, setShape);
        }
        /// <summary>
        /// Copies count, flux, colour rendering index and load as given, and marks the data as
        /// coming from a photometric file. The first text entry must exist. Name and colour change
        /// only when the equipment supplies non-blank values.
        /// </summary>
        public void Enrich(UnifiedLuminaireDataTools.Abstract.LampData.IUldLampData lamp, Dial.PhotometrySuite.Core.Public.IEquipmentImmutable equipment)
        {
            lamp.NoLamps = equipment.Count;
            lamp.TotalFlux = equipment.LuminousFlux;
            lamp.ColorIndex = equipment.CRI;
            lamp.TotalLoad = equipment.ConnectedLoad;
            lamp.DataSource = UnifiedLuminaireDataTools.Abstract.LampData.LampDataSource.PhotometricFile;
            if (!string.IsNullOrWhiteSpace(equipment.LampName))
            {
                lamp.Texts[0].Name = equipment.LampName;
            }
            if (!string.IsNullOrWhiteSpace(equipment.CCT))
            {
                lamp.Texts[0].Color = equipment.CCT;
            }
        }
        /// <summary>
        /// Unlike the LEO overload, this one does not set distribution type or position, and passes
        /// setManufacturer as false to the data item helper.
        /// </summary>
        public void Enrich(IUldPhotometricObject photometricObject, Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData, bool setShape)
        {
            photometricObject.Manufacturer = photometryData.ReadModel.Manufacturer;
            // The emitting object and its parent may be null. Both helpers return early in that
            // case. The parent's manufacturer is left unchanged. The object is sized first, as the
            // intensity-dependent values need its size.
            EnrichLeoBase(photometricObject.UldLightEmittingObject, photometryData);
            EnrichPhotometricObjBase(photometricObject, photometryData);
            EnrichDataItemBase(photometricObject.UldLightEmittingObject?.Parent, photometryData, false, setShape);
        }
        /// <summary>
        /// The model, rotate parameters and transformation are stored first. When the description
        /// has no data item, the method stops there and size and LEOs keep their values. Otherwise
        /// the size is taken from the 3D item and each normal and emergency LEO is merged with the
        /// 3D LEOs.
        /// </summary>
        public void Enrich(IUldDataItem dataItem, M3DToolBox.Abstract.IM3dDescr m3d)
        {
            dataItem.Model3D = m3d;
            if (m3d.RotateParams != null)
            {
                // Only the axis parameters of the converted object are kept; IsRotatable is copied
                // separately.
                dataItem.RotateParams.AxisParams = new UnifiedLuminaireDataTools.Impl.DataItem.DataItemRotateParams(m3d.RotateParams).AxisParams;
                dataItem.IsRotatable = m3d.RotateParams.IsRotatable;
            }
            if (m3d.Transformation != null)
            {
                dataItem.PositionM3D = new Vector3D(m3d.Transformation.Position);
                dataItem.RotationM3D = new Vector3D(m3d.Transformation.Rotation);
            }
            if (m3d.DataItem == null)
            {
                return;
            }
            dataItem.Size = new Vector3D(m3d.DataItem.Size);
            // True only when the 3D item has exactly one LEO and the data item has exactly one
            // across normal and emergency lists. Then that pair is matched without comparing
            // names. A null 3D LEO list makes it false.
            bool isSingleLeo = m3d.DataItem.Leos?.Count == 1 && dataItem.LightEmittingObjs.Count + dataItem.EmergencyLightEmittingObjs.Count == 1;
            foreach (UnifiedLuminaireDataTools.Abstract.LightEmittingObj.IUldLightEmittingObject leo in dataItem.LightEmittingObjs)
            {
                Enrich(leo, dataItem, m3d.DataItem, isSingleLeo);
            }
            foreach (UnifiedLuminaireDataTools.Abstract.LightEmittingObj.IUldLightEmittingObject emergencyLeo in dataItem.EmergencyLightEmittingObjs)
            {
                Enrich(emergencyLeo, dataItem, m3d.DataItem, isSingleLeo);
            }
        }
        /// <summary>
        /// Offers every 3D LEO to the given LEO; a null 3D list is treated as empty, so nothing
        /// changes.
        /// </summary>
        private static void Enrich(UnifiedLuminaireDataTools.Abstract.LightEmittingObj.IUldLightEmittingObject leo, UnifiedLuminaireDataTools.Abstract.DataItem.IUldDataItem parent, M3DToolBox.Abstract.DataItem.IDataItem m3dDataItem, bool isSingleLeo)
        {
            foreach (M3DToolBox.Abstract.LEO.ILightEmittingObject m3dLeo in m3dDataItem.Leos ?? Enumerable.Empty<M3DToolBox.Abstract.LEO.ILightEmittingObject>())
            {
                Enrich(leo, m3dLeo, parent, isSingleLeo);
            }
        }
        /// <summary>
        /// Applies one 3D LEO to one LEO when the names match (ordinal, so case-sensitive) or when
        /// isSingleLeo is true. If several 3D LEOs share the name, each one overwrites position and
        /// rotation, so the last one wins. Size is taken only while still zero, so the first match
        /// sets it.
        /// </summary>
        private static void Enrich(UnifiedLuminaireDataTools.Abstract.LightEmittingObj.IUldLightEmittingObject leo, M3DToolBox.Abstract.LEO.ILightEmittingObject m3dLeo, UnifiedLuminaireDataTools.Abstract.DataItem.IUldDataItem parent, bool isSingleLeo)
        {
            if (!isSingleLeo && !string.Equals(leo.Name, m3dLeo.Name, StringComparison.Ordinal))
            {
                return;
            }
            // The 3D size is used only when the photometric width and length are both zero and the
            // 3D object has a transformation. Any measured size takes precedence.
            if (leo.Size.X.ApproxZero() && leo.Size.Y.ApproxZero() && m3dLeo.Transformation != null)
            {
                leo.Size = new Vector3D(m3dLeo.Transformation.Size);
            }
            // Positions from the 3D model are relative to the parent unless the parent uses
            // advanced joint mode. A 3D LEO at (0.1, 0, 0) under a parent at (0, 0, 2) ends at
            // (0.1, 0, 2).
            if (m3dLeo.Transformation?.Position != null)
            {
                leo.Position = new Vector3D(m3dLeo.Transformation.Position);
                if (!parent.UseAdvancedJointMode)
                {
                    leo.Position += parent.PositionM3D;
                }
            }
            // A null transformation or rotation counts as zero through the ?? true, so no rotation
            // is copied. A non-zero rotation is copied only when the 3D LEO asks for it.
            if (!(m3dLeo.Transformation?.Rotation?.IsZero() ?? true) && m3dLeo.UseRotationInM3D)
            {
                leo.Rotation = new Vector3D(m3dLeo.Transformation.Rotation);
            }
            // Fills the shape only when nothing has set it yet. 3D shapes other than rectangle and
            // circular map back to NotSet.
            if (leo.Shape2D == UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.NotSet)
            {
                leo.Shape2D = m3dLeo.Shape2D == M3dShape2D.Rectangle
                    ? UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Rectangle
                    : m3dLeo.Shape2D == M3dShape2D.Circular
                        ? UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Circular
                        : UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.NotSet;
            }
        }
        /// <summary>
        /// Returns at once for a null item. Otherwise the shape is set from the geometry on every
        /// call, whatever setShape says. setShape only controls the later switch to Plate for a
        /// zero width.
        /// </summary>
        private void EnrichDataItemBase(UnifiedLuminaireDataTools.Abstract.DataItem.IUldDataItem dataItem,
            Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData, bool setManufacturer, bool setShape)
        {
            if (dataItem == null)
            {
                return;
            }
            if (setManufacturer)
            {
                dataItem.Manufacturer = photometryData.ReadModel.Manufacturer;
            }
            // Quadrangular geometry maps to Plate, linear and round both map to Box, and any other
            // geometry to NotSet.
            dataItem.Shape = photometryData.ReadModel.Geometry == Dial.PhotometrySuite.Core.Public.LdtGeometry.CQuadrangular
                    ? Shape3dCodes.Plate
                    : photometryData.ReadModel.Geometry == Dial.PhotometrySuite.Core.Public.LdtGeometry.CLinear
                        ? Shape3dCodes.Box
                        : photometryData.ReadModel.Geometry == Dial.PhotometrySuite.Core.Public.LdtGeometry.CRound
                            ? Shape3dCodes.Box
                            : Shape3dCodes.NotSet;
            if (!string.IsNullOrWhiteSpace(photometryData.ReadModel.ProductNumber))
            {
                dataItem.Texts[0].ArticleNo = photometryData.ReadModel.ProductNumber;
            }
            // Read model dimensions are divided by 1000, millimetres to metres, so a length of
            // 1200 becomes 1.2.
            dataItem.Size.Y = photometryData.ReadModel.Length / 1000d;
            dataItem.Size.X = photometryData.ReadModel.Width / 1000d;
            dataItem.Size.Z = photometryData.ReadModel.Height / 1000d;
            // A zero width with a non-zero length makes X equal to Y, so the item is square in
            // plan. A length of 600 with width 0 gives X = Y = 0.6.
            if (dataItem.Size.X.ApproxZero() && !dataItem.Size.Y.ApproxZero())
            {
                if (setShape) {
                    dataItem.Shape = Shape3dCodes.Plate;
                }
                
                dataItem.Size.X = dataItem.Size.Y;
            }
        }
        /// <summary>
        /// Returns for a null LEO. Otherwise size, the four C-plane heights and the absolute flag
        /// come from the first read-model LEO, divided by 1000 where they are lengths. The lamp
        /// list is then rebuilt from the equipment.
        /// </summary>
        private void EnrichLeoBase(UnifiedLuminaireDataTools.Abstract.LightEmittingObj.IUldLightEmittingObject leo,
            Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData)
        {
            if (leo == null)
            {
                return;
            }
            leo.Shape2D = photometryData.ReadModel.Geometry == Dial.PhotometrySuite.Core.Public.LdtGeometry.CQuadrangular
                    ? UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Rectangle
                    : UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Circular;
            leo.Size.Y = photometryData.ReadModel.Leos[0].Length / 1000d;
            leo.Size.X = photometryData.ReadModel.Leos[0].Width / 1000d;
            leo.HeightC0 = photometryData.ReadModel.Leos[0].HeightC0 / 1000d;
            leo.HeightC90 = photometryData.ReadModel.Leos[0].HeightC90 / 1000d;
            leo.HeightC180 = photometryData.ReadModel.Leos[0].HeightC180 / 1000d;
            leo.HeightC270 = photometryData.ReadModel.Leos[0].HeightC270 / 1000d;
            leo.IsAbsolutePhotometry = photometryData.ReadModel.Leos[0].IsAbsolutePhotometry;
            // Cleared first so that enriching the same LEO again replaces its lamps rather than
            // adding a second set.
            leo.LampDatas.Clear();
            foreach (Dial.PhotometrySuite.Core.Public.IEquipmentImmutable equipment in photometryData.ReadModel.Equipments)
            {
                var lampData = new UnifiedLuminaireDataTools.Impl.LampData.UldLampData(leo);
                Enrich(lampData, equipment);
                // Each lamp gets a black-body spectrum of the CCT its equipment carries ("4000K" is
                // 4000), or of 3000 K where it holds none. The spectrum name follows, e.g. "4000K".
                lampData.ColorTemperature = int.TryParse(equipment.CCT?.TrimEnd('k', 'K'), out var cct) ? cct : 3000;
                lampData.SpectrumData = UnifiedLuminaireDataTools.Impl.Spectrum.SpectrumGenerator.CreateBlackBodySpectrum(lampData.ColorTemperature).Data;
                lampData.SpectrumName = lampData.ColorTemperature + "K";
                leo.LampDatas.Add(lampData);
            }
            // A zero width with a non-zero length is a circle of that diameter (Eulumdat), with X
            // equal to Y. A non-zero width sets the shape to rectangle. If both are zero, the
            // shape set from the geometry stays.
            if (leo.Size.X.ApproxZero())
            {
                if (!leo.Size.Y.ApproxZero())
                {
                    leo.Shape2D = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Circular;
                    leo.Size.X = leo.Size.Y;
                }
            }
            else
            {
                leo.Shape2D = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Rectangle;
            }
            // The emitting area is treated as flat, so any earlier depth is discarded.
            leo.Size.Z = 0;
        }
        /// <summary>
        /// Returns for a null object. Otherwise the data comes from the first read-model LEO and
        /// the metadata. The flux ratios are stored as percentages, so a fraction of 0.85 becomes
        /// 85.
        /// </summary>
        private void EnrichPhotometricObjBase(UnifiedLuminaireDataTools.Abstract.Photometry.IUldPhotometricObject photometricObject,
            Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData)
        {
            if (photometricObject == null)
            {
                return;
            }
            photometricObject.Manufacturer = photometryData.ReadModel.Manufacturer;
            photometricObject.Symmetry = photometryData.ReadModel.Leos[0].LdtSymmetry.ToUnifiedLuminaireData();
            photometricObject.CIncrement = photometryData.ReadModel.Leos[0].CIncrement;
            photometricObject.GIncrement = photometryData.ReadModel.Leos[0].GIncrement;
            photometricObject.MeasureProtocol = photometryData.ReadModel.Metadata.ReportNumber;
            photometricObject.Name = photometryData.ReadModel.ProductName;
            photometricObject.EtaBelow = photometryData.Calculations.IntegratedFluxes.GetDownwardPercentage() * 100;
            photometricObject.EtaAbove = photometryData.Calculations.IntegratedFluxes.GetUpwardPercentage() * 100;
            photometricObject.Eta = photometryData.Calculations.GetLightOutputRatio() * 100;
            photometricObject.MeasureTilt = photometryData.ReadModel.Metadata.Tilt;
            photometricObject.DirectRatios = photometryData.ReadModel.DirectRatios.CreateCopy();
            photometricObject.CAngles = photometryData.ReadModel.Leos[0].CAngles.CreateCopy();
            photometricObject.GAngles = photometryData.ReadModel.Leos[0].GAngles.CreateCopy();
            photometricObject.IntensityValues = photometryData.ReadModel.Leos[0].IValues.CreateCopy();
            // All on an empty array is true, so a missing set of ratios is also replaced by
            // calculated ones.
            if (photometricObject.DirectRatios.All(x => x == 0))
            {
                photometricObject.DirectRatios = CalculateDirectRatios(photometryData);
            }
            // Runs last, after angles and intensities have been assigned, since the parameters
            // depend on them.
            photometricObject.CalculateIntensitiesDependentParameters();
        }
        /// <summary>
        /// Builds ten ratios from the first ten workplane fluxes returned by the LiTG calculator,
        /// each divided by the divisor below. With divisor 900, a flux of 450 gives 0.5, while 950
        /// gives about 1.06 and is stored as 0.
        /// </summary>
        private double[] CalculateDirectRatios(Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData)
        {
            var calc = _factory.CreateLiTGCalculator();
            Dial.PhotometrySuite.Analytics.Public.DirectLuminousFluxes directFluxes = calc.GetDirectLuminousFluxes(photometryData);
            double divisor = CalculateDirectRatioDivisor(photometryData);
            var result = new double[10];
            for (int i = 0; i < 10; i++)
            {
                double value = directFluxes.ValuesForWorkplane[i] / divisor;
                // Values above 1 become 0. With a zero divisor, a positive flux gives infinity and
                // is set to 0, but 0/0 is NaN, which fails the test and is kept.
                result[i] = value > 1 ? 0 : value;
            }
            return result;
        }
        /// <summary>
        /// Picks the flux that matches the distribution type: below for downward curves, above for
        /// upward ones and the total otherwise. Absolute photometry uses raw fluxes and relative
        /// photometry the normalized ones.
        /// </summary>
        private static double CalculateDirectRatioDivisor(Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData)
        {
            IntegratedFluxes integratedFluxes = photometryData.Calculations.IntegratedFluxes;
            bool isAbs = photometryData.ReadModel.Leos[0].IsAbsolutePhotometry;
            double result;
            switch (photometryData.Calculations.IntegratedFluxes.LdcType)
            {
                case LdcType.Downwards:
                    result = isAbs ? integratedFluxes.Below : integratedFluxes.NormalizedBelow;
                    break;
                case LdcType.Upwards:
                    result = isAbs ? integratedFluxes.Above : integratedFluxes.NormalizedAbove;
                    break;
                default:
                    result = isAbs ? integratedFluxes.Sum : integratedFluxes.NormalizedSum;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Manufacturer, name, number, the three dimensions and the first LEO's G angles, C angles
        /// and intensities are concatenated with no separator between fields. Identical inputs
        /// therefore always yield the same id, and a null text field adds nothing.
        /// </summary>
        private static int GetArticleId(Dial.PhotometrySuite.Core.Public.IPhotometryData photometryData)
        {
            var sb = new StringBuilder();
            sb.Append(photometryData.ReadModel.Manufacturer);
            sb.Append(photometryData.ReadModel.ProductName);
            sb.Append(photometryData.ReadModel.ProductNumber);
            sb.Append(PrimitiveConverterExtensions.ToString(photometryData.ReadModel.Length));
            sb.Append(PrimitiveConverterExtensions.ToString(photometryData.ReadModel.Width));
            sb.Append(PrimitiveConverterExtensions.ToString(photometryData.ReadModel.Height));
            sb.Append(string.Join(",", PrimitiveConverterExtensions.ToString(photometryData.ReadModel.Leos[0].Photometry.GAngles)));
            sb.Append(string.Join(",", PrimitiveConverterExtensions.ToString(photometryData.ReadModel.Leos[0].Photometry.CAngles)));
            sb.Append(string.Join(",", PrimitiveConverterExtensions.ToString(photometryData.ReadModel.Leos[0].Photometry.IValues)));
            // The CRC32 is cast to int and made non-negative so that the id fits a signed field;
            // int.MinValue (0x80000000), whose opposite is no int, becomes int.MaxValue.
            return (int)Math.Min(Math.Abs((long)(int)sb.ToString().CreateCrc32()), int.MaxValue);
        }
        /// <summary>
        /// Both Eulumdat variants share one creator flag. Any file type not listed maps to Default.
        /// </summary>
        private static UnifiedLuminaireDataTools.Abstract.UldCreatorFlag ToUldCreatorFlag(FileType fileType)
        {
            switch (fileType)
            {
                case FileType.Eulumdat: return UnifiedLuminaireDataTools.Abstract.UldCreatorFlag.LtLiuEd;
                case FileType.Eulumdat2: return UnifiedLuminaireDataTools.Abstract.UldCreatorFlag.LtLiuEd;
                case FileType.Ies: return UnifiedLuminaireDataTools.Abstract.UldCreatorFlag.IesUldTool;
                case FileType.CibseTm14: return UnifiedLuminaireDataTools.Abstract.UldCreatorFlag.LtLiuCibse;
                case FileType.Ltli: return UnifiedLuminaireDataTools.Abstract.UldCreatorFlag.LtLiuLtli;
                default: return UnifiedLuminaireDataTools.Abstract.UldCreatorFlag.Default;
            }
        }
    }
}
