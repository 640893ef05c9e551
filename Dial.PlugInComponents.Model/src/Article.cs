using System.Collections.Generic;

namespace Dial.PlugInComponents.Model
{
    /// <summary>
    /// One luminaire of the catalogue as the search, filters, result list and details read it.
    /// Sizes are in metres, flux in lumen, power in watt. Collections are never null.
    /// </summary>
    public class Article
    {
        public int NodeId { get; set; }
        public string UpdateGuid { get; set; }
        public int SortNo { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string DescriptionText { get; set; }
        public int Picture { get; set; }
        public int Ldc { get; set; }

        public double Flux { get; set; }
        public double TotalFlux { get; set; }
        public double Power { get; set; }
        public string NominalVoltage { get; set; }

        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Diameter { get; set; }
        public double InstallationLength { get; set; }
        public double InstallationWidth { get; set; }
        public double InstallationDepth { get; set; }
        public double InstallationDiameter { get; set; }
        public double Weight { get; set; }
        public bool Tiltable { get; set; }
        public double MaxTiltAngle { get; set; }

        /// <summary>
        /// Number of data items (light emitting objects with photometry) of the article; the
        /// size of the first one, "LxWxH" in millimetres, stands in for missing dimensions.
        /// </summary>
        public int NrDataItems { get; set; }
        public string FirstDataItemWithLeoSizeInMillimeter { get; set; }

        public string IkRating { get; set; }

        /// <summary>
        /// Groups by key "Group1" to "Group20".
        /// </summary>
        public Dictionary<string, Group> Groups { get; set; } = new Dictionary<string, Group>();
        public List<Region> Regions { get; set; } = new List<Region>();
        public List<MountingTypeInfo> MountingTypes { get; set; } = new List<MountingTypeInfo>();
        public List<string> ProductTypeName { get; set; } = new List<string>();
        public List<string> LumDistType { get; set; } = new List<string>();
        public List<string> EmergencyPowerSupply { get; set; } = new List<string>();

        public List<DcValue> Application { get; set; } = new List<DcValue>();
        public List<DcValue> DCLightDistribution { get; set; } = new List<DcValue>();
        public List<DcValue> DCShape { get; set; } = new List<DcValue>();
        public List<DcValue> DCProtection { get; set; } = new List<DcValue>();
        public List<DcValue> DCMountingPlace { get; set; } = new List<DcValue>();
        public List<DcValue> DCAdjustability { get; set; } = new List<DcValue>();
        public List<DcValue> DCControlable { get; set; } = new List<DcValue>();
        public List<DcValue> LSLabel { get; set; } = new List<DcValue>();

        /// <summary>
        /// Lamps of the article's default equipment.
        /// </summary>
        public List<Lamp> Lamps { get; set; } = new List<Lamp>();
        public List<Module> Modules { get; set; } = new List<Module>();
        public List<Equipment> Equipments { get; set; } = new List<Equipment>();
        public List<Leo> Leos { get; set; } = new List<Leo>();
    }
}
