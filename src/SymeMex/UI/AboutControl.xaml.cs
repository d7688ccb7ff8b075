using System;
using System.Diagnostics;
using System.Windows.Navigation;
using SolvaTix;

namespace SymeMex.UI
{
    /// <summary>
    /// Interaction logic for AboutControl.xaml
    /// </summary>
    public partial class AboutControl
    {
        /// <summary>
        /// Builds the base screen for the given main window before loading the XAML content.
        /// </summary>
        public AboutControl( MainWindow mainwindow )
            : base( mainwindow )
        {
            InitializeComponent();
        }

        public override void InitialiseControl()
        {
            base.InitialiseControl();
            webview.NavigateToString( Locator.About.AboutPage() );
            // The string load navigates after the handler is attached, with no address; later
            // navigations such as link clicks have one.
            webview.Navigating += webview_Navigating;
        }

        /// <summary>
        /// Only the page loaded from a string (reported with no address, or as about:blank) stays in
        /// the control. Any link is cancelled here and opened by the system's default handler
        /// through Process.Start.
        /// </summary>
        public void webview_Navigating( object sender, NavigatingCancelEventArgs e )
        {
            if( e.Uri != null && !e.Uri.AbsoluteUri.Equals( "about:blank",
                StringComparison.InvariantCultureIgnoreCase ) )
            {
                Process.Start( e.Uri.AbsoluteUri );
                e.Cancel = true;
            }
        }
    }
}
