/*
 * Holds the surveys a logged-in user can pick from and signals when one is picked.
 * PopulateSurveyList fills Surveys with one of two sources: two fixed demo entries in demo mode,
 * or the list from SurveyManager otherwise. Setting SelectedItem to a new value raises SurveyStart
 * through DispatchAdapter. Refresh state and the refresh command come from the shared sync view
 * model reached through Utils.Locator, so this class keeps no sync state of its own.
 */
using System;
using System.Collections.Generic;
using SymeMex.Localisation;
using SymeMex.Operations.Commands;
using CyveNex;
using SolvaTix;
using SolvaTix.Utils;

namespace SymeMex.Models
{
    public class SelectSurveyViewModel : BaseViewModel
    {
        public SelectSurveyViewModel()
        {
            // Starting with an empty list means Surveys is not null before PopulateSurveyList
            // runs.
            ClearViewModel();
        }

        #region Helper Methods - ViewModel
        /// <summary>
        /// Clears the surveys.
        /// </summary>
        internal void ClearViewModel()
        {
            // The field is set directly, so no change notification is raised here.
            _surveys = new List<SurveyData>();
        }
        #endregion

        #region Bindings

        public string Username
        {
            get
            {
                var username = UsersData.Instance.LoggedInUserName();
                // A name longer than 50 characters keeps its first 50 and gets "..." added, so a
                // 60-character name shows as 53 characters.
                if (username.Length > 50)
                {
                    username = username.Substring(0, 50) + "...";
                }
                return username;
            }
        }

        private List<SurveyData> _surveys;
        public List<SurveyData> Surveys
        {
            get { return _surveys; }
            set
            {
                _surveys = value;
                RaisePropertyChanged("Surveys");
            }
        }

        private SurveyData _selectedItem;
        public SurveyData SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Setting the same value again is ignored, so one selection does not raise
                // SurveyStart twice.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    RaisePropertyChanged("SelectedItem");
                    // This is raised after the change notification, so handlers read the new
                    // SelectedItem. Clearing the selection to null also raises it.
                    RaiseSurveyStartEvent();
                }
            }
        }

        public void PopulateSurveyList()
        {
            if (Settings.Instance.DemoMode)
            {
                this.Surveys = new List<SurveyData>
                {
                    new SurveyData
                    {
                        // Both demo entries take their folder from FolderHelper. Each one's msf
                        // name is its resource file name with ".msf" appended.
                        folder = FolderHelper.GetDemoSurveyFolder(),
                        displayname = Resources.DemoSurveyOneName,
                        name = Resources.DemoSurveyOneFile,
                        msf = (Resources.DemoSurveyOneFile + ".msf")
                    },
                    new SurveyData
                    {
                        folder = FolderHelper.GetDemoSurveyFolder(),
                        displayname = Resources.DemoSurveyTwoName,
                        name = Resources.DemoSurveyTwoFile,
                        msf = (Resources.DemoSurveyTwoFile + ".msf")
                    }
                };
            }
            else
            {
                // The list goes through the Surveys setter, so bound views are notified.
                this.Surveys = SurveyManager.Instance.GetListSurveys();
            }
        }

        #endregion

        #region Events

        public event EventHandler SurveyStart;

        #endregion

        #region Event Handlers

        internal void RaiseSurveyStartEvent()
        {
            // The null check runs inside the dispatched call, so nothing is raised when there are
            // no subscribers.
            DispatchAdapter.Invoke(() =>
            {
                if (SurveyStart != null)
                {
                    SurveyStart(this, new EventArgs());
                }
            });
        }

        public RelayCommand RefreshCommand
        {
            get
            {
                // This returns the locator's sync command, so a refresh here runs the same sync
                // under the same CanSync rule.
                return Utils.Locator.Sync.SyncCommand;
            }
        }

        public bool IsRefreshing
        {
            get
            {
                // The value is read on demand; this class raises no change notification for it.
                return Utils.Locator.Sync.IsSyncRunning;
            }
        }

        #endregion
    }
}
