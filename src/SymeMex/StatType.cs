/*
 * Each value is the ASCII code of a single letter, so casting it to char gives that letter.
 */
namespace SymeMex
{
    public enum StatType
    {
        Completed = 67, 	//'C';
        Uploaded = 85		//'U';
    }
}
