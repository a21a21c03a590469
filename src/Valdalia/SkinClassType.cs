/*
 * Skin classes, numbered 0 to 3.
 */
namespace Valdalia
{
    public enum SkinClassType
    {
        Protozoa = 0,
        Improved = 1,
        GeneActivated = 2,
        GeneModified = 3,
    }
}
