// Stand-in for Dial.Css.Api.Client, which sends usage statistics of the plug-ins to the maker's
// statistics web service. That service can't be reached from here: this sender sends nothing.
using Dial.Css.Api.Client.PlugIns.Enums;
using Dial.PlugInComponents.Model;

namespace Dial.Css.Api.Client.PlugIns
{
    public class PlugInStatisticsSender
    {
        public PlugInStatisticsSender(ToolName toolName, string manufacturerOpkName)
        {
        }

        public void SendPlugInStartStatistics()
        {
        }

        public void SendStatistics(PlugInAction action, Article article)
        {
        }
    }
}

namespace Dial.Css.Api.Client.PlugIns.Enums
{
    public enum ToolName
    {
        Lightingdata
    }

    public enum PlugInAction
    {
        SentToRalneren,
        ExportedIes,
        ExportedIesXml,
        ExportedDatasheet
    }
}
