namespace PdfDocument.Model
{
    /// <summary>
    /// The maker's header of every datasheet; the logo is a base64 image.
    /// </summary>
    public class PdfManufacturerInfo
    {
        public string ManufacturerName { get; set; }
        public string ManufacturerAddress { get; set; }
        public string ManufacturerMail { get; set; }
        public string ManufacturerPhone { get; set; }
        public string ManufacturerUrl { get; set; }
        public string PdfLogo { get; set; }
    }
}
