/*
 * Choice of submit message: default, none or custom, numbered 0 to 2.
 */
namespace SymeMex
{
    public enum SubmitMessage
    {
        eDefault = 0,
        eNone = 1,
        eCustom = 2
    }
}
