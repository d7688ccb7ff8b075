using SymeMex.Operations.Commands;
using SolvaTix;

namespace SymeMex.Models
{
    /// <summary>
    /// View model behind the About screen.
    /// </summary>
    public class AboutViewModel : BaseViewModel
    {
        /// <summary>
        /// The About page as HTML, naming the program version.
        /// </summary>
        public string AboutPage()
        {
            return "<html><body style=\"font-family:Segoe UI,Arial;text-align:center\"><h2>SymeMex Anywhere</h2><p>Version "
                + AppData.Version + "</p></body></html>";
        }
    }
}
