namespace PdfDocument.Model
{
    /// <summary>
    /// One equipment line; an entry without a name marks that the luminaire has more equipment.
    /// </summary>
    public class PdfEquipment
    {
        public string Name { get; set; }
        public string TechnicalInfo { get; set; }
    }
}
