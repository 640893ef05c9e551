using System.Linq;
using Dial.Ralneren.UnifiedLuminaireData;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// Redeclares every IULDCreator member and adds lamp-data operations; callers written against
    /// older interfaces keep working.
    /// </summary>
    public interface IULDCreator2 : IULDCreator
    {
        object CreateFromFile(string bstrFilename);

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

        int SaveToDatabase(string bstrManufacturer, int lLanguage, int lCountry);

        void RemoveFromDatabase(string bstrManufacturer, int lArticleID, int lLanguage, int lCountry);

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

        /// <summary>
        /// lNoLamps is the number of lamps of the given type to describe.
        /// </summary>
        object CreateLampDataFromDatabase(string bstrManufacturer, int lLampID, string bstrControlGearType, int lNoLamps);

        /// <summary>
        /// Links the latest photometry to the latest lamp data rather than to the light-emitting
        /// part.
        /// </summary>
        void AddPhotometricObjToLampData();
    }
}
