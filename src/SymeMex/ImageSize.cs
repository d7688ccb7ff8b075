/*
 * Maximum pixel sizes for images. Original and None both equal int.MaxValue.
 */
namespace SymeMex
{
    public enum ImageSize
    {
        Small = 640,
        Medium = 1024,
        Large = 1600,
        Original = int.MaxValue,
        None = int.MaxValue
    }
}
