/*
 * Resizes an image to a pixel limit, saves it to a new path, and reports success.
 */
namespace SolvaTix
{
    internal interface IImage
    {
        bool ResizeAndSave(string originalPath, int maxPixels, string newPath);
    }
}
