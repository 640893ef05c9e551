namespace DcfCommunication.Abstracts
{
    /// <summary>
    /// MessageFactory interface is used to make it easier to
    /// mock the factory, factory class is easy to build, the communicationFramework
    /// and the communicationFrameworkMessage is harder to mock as the server is not
    /// in the same process
    /// </summary>
    public interface IWrappedMessageFactory
    {
        IWrappedMessage ManufacturerValidRequest();
        IWrappedMessage ManufacturerFeaturesRequest();
        /// <summary>
        /// Each method returns a new empty message of one message type.
        /// </summary>
        IWrappedMessage UldData();
    }
}
