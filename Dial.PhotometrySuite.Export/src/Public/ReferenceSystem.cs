/*
 * Public choice between two reference systems: Common and Street.
 */
namespace Dial.PhotometrySuite.Export.Public
{
    public enum ReferenceSystem
    {
        Common, Street
    }
}
