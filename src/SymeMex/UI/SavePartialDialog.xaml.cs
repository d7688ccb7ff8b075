/*
 * Dialog for naming a partial save: the name is cleaned into a valid file name and checked for
 * blanks and clashes before the dialog returns true. For an existing partial the name box is
 * locked.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using SolvaTix.Utils;

namespace SymeMex.UI
{
    public partial class SavePartialDialog
    {
        #region Constructors

        public SavePartialDialog()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
        }

        public SavePartialDialog(string partialName, bool isExistingPartial)
            : this()
        {
            PartialName = partialName;
            IsExistingPartial = isExistingPartial;

            if (IsExistingPartial)
            {
                lblInstruction.Content = "Update the existing partial:";
                txtPartialName.IsEnabled = false;
            }
            else
                lblInstruction.Content = "Enter a name for the partial:";
        }

        #endregion

        #region Properties

        public string PartialName
        {
            get { return txtPartialName.Text; }
            private set { txtPartialName.Text = value; }
        }

        public bool IsExistingPartial { get; private set; }
        #endregion

        #region Event handlers

        private static string MakeValidFileName( string name )
        {
            var invalid = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            // The first alternative turns trailing dots at the end, with any invalid characters
            // before them, into one underscore; the second turns each run of invalid characters
            // into one underscore. For example, "a<>b.." becomes "a_b_".
            string replaceRegex = string.Format("([{0}]*\\.+$)|([{0}]+)", invalid);

            return Regex
                .Replace(name, replaceRegex, "_");
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The cleaned name is written back to the box. Only a whitespace-only or empty entry
            // can still be blank, because spaces are not replaced.
            PartialName = MakeValidFileName( PartialName );

            if (string.IsNullOrWhiteSpace(PartialName))
            {
                lblError.Text = "Please set a save name";
                txtPartialName.Focus();

                return;
            }

            // Keeping the survey's current partial save name is allowed. Any other name, compared
            // case-sensitively, is refused if a partial of that name exists for the last segment
            // of the survey folder path.
            if(PartialName != SolvaTix.Utils.Locator.Survey.PartialSaveName && SolvaTix.Utils.Locator.Partials.PartialExists(Path.GetFileName( SolvaTix.Utils.Locator.Survey.Surveyfoldername), PartialName))
            {
                lblError.Text = "A partial with this name already exists. Please choose a new name.";
                txtPartialName.Focus();

                return;
            }
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        #endregion
    }
}
