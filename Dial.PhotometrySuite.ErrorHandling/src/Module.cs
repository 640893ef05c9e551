using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.ErrorHandling
{
    /// <summary>
    /// Factory of the error handling package.
    /// </summary>
    public static class Module
    {
        public static IMessageHandler CreateMessageHandler()
        {
            return new MessageHandler();
        }
    }
}
