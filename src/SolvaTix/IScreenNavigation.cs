/*
 * Navigation abstraction for switching to an app Screen or a HelpPage.
 */
using SymeMex.Models;

namespace SolvaTix
{
    public interface IScreenNavigation
    {
        void GoToScreen(Screen screenToGoTo);
        void GoToHelp(HelpPage pageToGoTo);
    }
}
