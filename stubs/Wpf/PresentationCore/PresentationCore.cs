// Stand-in for the WPF assembly PresentationCore, for test runs under Mono (which has no WPF): the
// element members SymeMex.UI.MessageBox names.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class UIElement : Threading.DispatcherObject
    {
        public Visibility Visibility { get; set; }
    }
}
