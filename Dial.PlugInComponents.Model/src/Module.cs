using System.Collections.Generic;

namespace Dial.PlugInComponents.Model
{
    /// <summary>
    /// A light module with channels (e.g. tunable white), each driving its own lamp.
    /// </summary>
    public class Module
    {
        public double TotalLoad { get; set; }
        public List<ModuleChannel> Channels { get; set; } = new List<ModuleChannel>();
    }

    public class ModuleChannel
    {
        public Lamp Lamp { get; set; } = new Lamp();
    }
}
