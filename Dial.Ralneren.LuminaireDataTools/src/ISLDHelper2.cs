using System.Linq;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// Redeclares every ISLDHelper member and adds UpdatePlugInDatabase, so callers written against
    /// either interface keep working.
    /// </summary>
    public interface ISLDHelper2 : ISLDHelper
    {
        /// <summary>
        /// Hides the ISLDHelper member of the same name; an implementation reached through either
        /// interface exposes the same list.
        /// </summary>
        object Products { get; }

        object SLDOperations { get; }

        string Manufacturer { get; set; }

        string SLDVersion { get; }

        string Description { get; set; }

        /// <summary>
        /// Load SLD Helper file
        /// </summary>
        /// <param name="bstrFilename"></param>
        void LoadFile(string bstrFilename);

        /// <summary>
        /// Save SLD Helper file
        /// </summary>
        /// <param name="bstrFilename"></param>
        void SaveFile(string bstrFilename);

        /// <summary>
        /// Load SLD Helper file from URL
        /// </summary>
        /// <param name="bstrURL"></param>
        /// <param name="bAsynchronous"></param>
        /// <param name="bShowUI"></param>
        void LoadURL(string bstrURL, int bAsynchronous, int bShowUI);

        /// <summary>
        /// Add the given UldProduct to SLD
        /// </summary>
        /// <param name="pProduct"></param>
        void AddProduct(object pProduct);

        /// <summary>
        /// Add a product from the given ULD file to SLD Helper
        /// </summary>
        /// <param name="bstrFilename"></param>
        void AddULDFile(string bstrFilename);

        /// <summary>
        /// Remove product from SLD list
        /// </summary>
        /// <param name="lArticleID"></param>
        void RemoveProduct(int lArticleID);

        /// <summary>
        /// Clear all products from SLD list
        /// </summary>
        void Clear();

        /// <summary>
        /// Add an operation for the product with the given ArticleID
        /// </summary>
        /// <param name="lArticleID"></param>
        void AddSLDOperation(int lArticleID, tagSLDOperation operation);

        /// <summary>
        /// Remove an operation for the product with the given ArticleID
        /// </summary>
        /// <param name="lArticleID"></param>
        void RemoveSLDOperation(int lArticleID);

        /// <summary>
        /// Create a database diff of two databases
        /// </summary>
        /// <param name="bstrOldDB"></param>
        /// <param name="bstrNewDB"></param>
        /// <param name="bstrNewLDCPath"></param>
        /// <param name="bstrNewPicturePath"></param>
        /// <param name="bstrNewM3DPath"></param>
        void CreateDatabaseDiff(string bstrOldDB, string bstrNewDB, string bstrNewLDCPath, string bstrNewPicturePath, string bstrNewM3DPath);

        /// <summary>
        /// Add specific products from a database
        /// </summary>
        /// <param name="varArticleIDs"></param>
        /// <param name="bstrDB"></param>
        /// <param name="bstrLDCPath"></param>
        /// <param name="bstrPicturePath"></param>
        /// <param name="bstrM3DPath"></param>
        void CreateFromDatabase(object varArticleIDs, string bstrDB, string bstrLDCPath, string bstrPicturePath, string bstrM3DPath);

        /// <summary>
        /// Update the local plugin database
        /// </summary>
        /// <param name="bstrManufacturer"></param>
        void UpdatePlugIn(string bstrManufacturer);

        /// <summary>
        /// Like UpdatePlugIn, but the caller names the database and the folders that hold
        /// photometry, pictures and 3D models.
        /// </summary>
        void UpdatePlugInDatabase(string bstrManufacturer, string bstrDB, string bstrLDCPath, string bstrPicturePath, string bstrM3DPath);
    }
}
