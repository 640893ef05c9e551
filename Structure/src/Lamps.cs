using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// What a light-emitting object is fitted with: a lamp or a module, in an equipment.
    /// </summary>
    public class LampData
    {
        public LampGeometry Lamp { get; set; }
        public Module Module { get; set; }
        public Equipment Equip { get; set; }
    }

    public class Equipment
    {
        public int ID { get; set; }
        public int NoLamps { get; set; }

        /// <summary>
        /// Watt, for all lamps of the equipment.
        /// </summary>
        public double TotalLoad { get; set; }
    }

    public class LampGeometry : Node
    {
        public LampTechnicalData LampData { get; set; } = new LampTechnicalData();
    }

    /// <summary>
    /// One lamp: flux in lumen, power in watt, colour temperature in kelvin as text.
    /// </summary>
    public class LampTechnicalData
    {
        public double Flux { get; set; }
        public double Power { get; set; }
        public string ColorTemperature { get; set; }
    }

    /// <summary>
    /// A light module with channels, each driving its own lamps; TotalLoad is per module, 0 when
    /// not given.
    /// </summary>
    public class Module : Node
    {
        public double TotalLoad { get; set; }
        public List<ModuleChannel> Channels { get; } = new List<ModuleChannel>();
    }

    public class ModuleChannel
    {
        public Equipment Equipment { get; set; }
        public LampGeometry Lamp { get; set; }
    }
}
