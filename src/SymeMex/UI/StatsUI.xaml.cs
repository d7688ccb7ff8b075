using System;
using System.Windows;
using System.Windows.Controls;
using SymeMex.Models;

namespace SymeMex.UI
{
    /// <summary>
    /// Stats
    /// </summary>
    public partial class StatsUI : SymeMex.UI.Base 
    {


        /// <summary>
        /// Writes the stats list to file only when Locator.Stats reports the delete-days value
        /// changed; leaving without a change writes nothing.
        /// </summary>
        protected void SaveStatsOnExit()
        {
            if (Locator.Stats.DeleteDaysChanged)
            {
				StatsFile.Write(Locator.Stats.StatsViewList); 
            }
        }

        protected void OnSaveButtonClicked(object sender, EventArgs e)
        {
            StatsExport.SaveStats();
        }

        /// <summary>
        /// Sets up the statistics screen
        /// </summary>
        /// <param name="mainwindow"></param>
        public StatsUI(MainWindow mainwindow)
            : base(mainwindow)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reloads the shared statistics so responses kept or sent since the last visit show.
        /// </summary>
        public override void InitialiseControl()
        {
            base.InitialiseControl();
            Locator.Stats.Load();
        }

        /// <summary>
        /// Saves before handing back to the base, whose return value (always true there) is passed
        /// through unchanged.
        /// </summary>
        public override bool Back_Click()
        {
            SaveStatsOnExit();
            return base.Back_Click();
        }
    }
}
