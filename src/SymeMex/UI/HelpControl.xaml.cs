/*
 * Shows the help page: on initialisation the web view navigates to WebPages\Help\help.htm under
 * the AssetManager folder, loaded as a file URI, which needs that folder path to be absolute.
 */
using System;
using System.IO;
using SolvaTix;

namespace SymeMex.UI
{
    /// <summary>
    /// Interaction logic for HelpControl.xaml
    /// </summary>
    public partial class HelpControl
    {
        public HelpControl( MainWindow mainwindow )
            : base( mainwindow )
        {
            InitializeComponent();
        }

        public override void InitialiseControl()
        {
            base.InitialiseControl();
            string file = Path.Combine( SolvaTix.AssetManager.GetFolder(), "WebPages", "Help", "help.htm" );
            webview.Navigate( new Uri( file ) );
        }
    }
}
