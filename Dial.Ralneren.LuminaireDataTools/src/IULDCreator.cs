using System.Linq;
using Dial.Ralneren.UnifiedLuminaireData;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// ULDCreator interface. The interface implements the creation and
    /// manipulation of LuminaireDataTools.
    /// </summary>
    public interface IULDCreator
    {
        // Create interfaces

        object CreateFromFile(string bstrFilename);

        /// <summary>
        /// Language and country pick the localised data.
        /// </summary>
        object CreateFromDatabase(string bstrManufacturer, int lArticleID, int lLanguage, int lCountry);

        object CreateProduct();

        object CreateDataItem();

        object CreateLightEmittingObj();

        object CreatePhotometricObj();

        object CreateLampData();

        // Add interfaces
        void AddDataItem();

        void AddLightEmittingObj();

        void AddEmergencyLightEmittingObj();

        void AddPhotometricObj();

        void AddLampData();

        // Load interfaces
        void LoadPhotometricObjFromFile(string bstrFilename);

        // Save interfaces

        void SaveULD(string bstrFilename);

        /// <summary>
        /// Returns an integer status code.
        /// </summary>
        int SaveToDatabase(string bstrManufacturer, int lLanguage, int lCountry);

        void RemoveFromDatabase(string bstrManufacturer, int lArticleID, int lLanguage, int lCountry);

        /// <summary>
        /// The int result is a status code and not a count.
        /// </summary>
        int SendToUserDatabase();

        int SendToProject();

        void SendToASPResponse(object pResponse);

        // Properties
        object Product { get; set; }

        /// <summary>
        /// Create a name space full interface from the given URL
        /// </summary>
        /// <param name="bstrURL">URL of the ULD or SLD file</param>
        /// <param name="bAsynchronous">ist always ignored</param>
        /// <param name="bShowUI">is always ignored</unparam>
        object CreateFromURL(string bstrURL, int bAsynchronous, int bShowUI);
    }
}
