/*
 * Single platform hook for dismissing the on-screen keyboard.
 */
namespace SymeMex.Platform
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
