/*
 * Where a media item comes from. Zero means nothing has been selected.
 */
namespace SymeMex
{
    public enum SourceType
    {
        NoSelection = 0,
        Camera = 1,
        ImageLibrary = 2,
        Microphone = 3,
        Signature = 4
    }
}
