/*
 * Tells general audio apart from voice recordings by integer value.
 */
namespace SymeMex
{
    public enum AudioType
    {
        Audio = 0,
        Voice = 1
    }
}
