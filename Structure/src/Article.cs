using System;
using System.Collections.Generic;
using System.Linq;
using GeometricUtilities;

namespace Structure
{
    /// <summary>
    /// A luminaire as the catalogue database holds it, with the texts of the language read and of
    /// the default language 0.
    /// </summary>
    public class Article : Node, ICloneable
    {
        public string IkRating { get; set; }
        public File Picture { get; set; }
        public List<Group> Groups { get; set; } = new List<Group>();
        public List<DesignCategory> DesignCategories { get; set; } = new List<DesignCategory>();
        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();

        /// <summary>
        /// Null when the luminaire has no fixed mounting.
        /// </summary>
        public Mounting MountingNode { get; set; }
        public MountingOptionals MountingOptionalsNode { get; set; } = new MountingOptionals();

        public string GetNumber(int lcid)
        {
            return GetText(LanguageDependentInformation.Number, lcid);
        }

        public string GetDescription(int lcid)
        {
            return GetText(LanguageDependentInformation.Description, lcid);
        }

        /// <summary>
        /// The photometry of the first data item; null when none has one.
        /// </summary>
        public File GetDefaultPhotometry()
        {
            return ULDEngine.GetDataItems(this).FirstOrDefault()?.Leo.Photometry;
        }

        /// <summary>
        /// The lamp data of every light-emitting object, its main one before its optional ones.
        /// </summary>
        public List<LampData> GetLampData()
        {
            return GeometryCombis.Select(g => g.Leo)
                .SelectMany(leo => (leo.LampData == null ? Enumerable.Empty<LampData>() : new[] { leo.LampData }).Concat(leo.LampDataOptionals))
                .ToList();
        }

        public List<LampGeometry> GetLamps()
        {
            return GetLampData().Where(d => d.Lamp != null).Select(d => d.Lamp).ToList();
        }

        /// <summary>
        /// Size of the light-emitting object of the first data item that has one; zero when none has.
        /// </summary>
        public Vector3D GetFirstDataItemWithLeoDimensionsInMeter()
        {
            return ULDEngine.GetDataItems(this).Select(g => g.Leo.Dimensions)
                .FirstOrDefault(d => d.X > 0 || d.Y > 0 || d.Z > 0);
        }

        /// <summary>
        /// A copy with its own lists, so that a caller may change them without touching the cached
        /// article; the items themselves are shared.
        /// </summary>
        public object Clone()
        {
            var copy = (Article)MemberwiseClone();
            copy.LangDepInfos = LangDepInfos.ToList();
            copy.Groups = Groups.ToList();
            copy.DesignCategories = DesignCategories.ToList();
            copy.GeometryCombis = GeometryCombis.ToList();
            return copy;
        }
    }

    /// <summary>
    /// A part of the luminaire's geometry with its light-emitting object.
    /// </summary>
    public class GeometryCombi
    {
        public LEO Leo { get; set; }
    }

    /// <summary>
    /// A light-emitting object: its lamp data, photometry (null when it has none) and size in metres.
    /// </summary>
    public class LEO
    {
        public LampData LampData { get; set; }
        public List<LampData> LampDataOptionals { get; } = new List<LampData>();
        public LightEmittingSurface LightEmittingSurface { get; } = new LightEmittingSurface();
        public File Photometry { get; set; }
        public Vector3D Dimensions { get; set; }
    }

    public class LightEmittingSurface
    {
        public bool Emergency { get; set; }
    }
}
