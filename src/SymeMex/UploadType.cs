/*
 * Kinds of upload, numbered from File = 0 to Voice = 5.
 */
namespace SymeMex
{
    public enum UploadType
    {
        File = 0,
        Photo,
        Video,
        Audio,
        Signature,
        Voice
    }
}
