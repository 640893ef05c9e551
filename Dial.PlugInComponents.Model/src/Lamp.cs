namespace Dial.PlugInComponents.Model
{
    public class Lamp
    {
        public string DCLampType { get; set; }
        public string Socket { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// Correlated colour temperature in kelvin as text, e.g. "3000".
        /// </summary>
        public string ColorTemperature { get; set; }
        public int ColorIndex { get; set; }
        public double Flux { get; set; }
        public double Power { get; set; }
    }
}
