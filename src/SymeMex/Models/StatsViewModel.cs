/*
 * Shows statistics from StatsFile.Read in one of two forms: a full list sorted newest-first, or,
 * when ShowSummary is on, totals per user and survey within a date range. Each setter that changes
 * the filter or the delete settings calls Load, which rebuilds both lists from the file every
 * time. The date setters first run CheckDateTimeLimits to correct a reversed range, and that check
 * then raises UpdateDateLimits. The delete settings are written straight to Settings.Instance and
 * are marked through DeleteDaysChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SymeMex.Operations.Commands;
using SymeMex.Localisation;
using SymeMex.UI;
using CyveNex;
using SolvaTix;

namespace SymeMex.Models
{
    public class StatsViewModel : BaseViewModel
    {
        private List<Statistic> _statsViewList = null;
        public List<Statistic> StatsViewList
        {
            get { return _statsViewList; }
            set { _statsViewList = value; RaisePropertyChanged("StatsViewList"); }
        }

        private List<StatSummary> _summaryViewList = null;
        public List<StatSummary> SummaryViewList
        {
            get { return _summaryViewList; }
            set { _summaryViewList = value; RaisePropertyChanged("SummaryViewList"); }
        }

        private bool _showSummary = false;
        public bool ShowSummary
        {
            get { return _showSummary; }
            set
            {
                _showSummary = value;
                RaisePropertyChanged("ShowSummary");

                // Reload on each toggle, because the summary is built only while ShowSummary is
                // true.
                Load();
            }
        }

        /// <summary>
        /// This is a settable delegate property rather than an event. CheckDateTimeLimits invokes
        /// it after every date change.
        /// </summary>
        public EventHandler UpdateDateLimits { get; set; }

        private DateTime _dateFrom;
        public DateTime DateFrom
        {
            get { return _dateFrom; }
            set
            {
                _dateFrom = value;
                RaisePropertyChanged("DateFrom");
                // The check runs before Load, so a reversed range is reset before the stats are
                // filtered.
                CheckDateTimeLimits(true);

                Load();
            }
        }

        private DateTime _dateTo;
        public DateTime DateTo
        {
            get { return _dateTo; }
            set
            {
                _dateTo = value;
                RaisePropertyChanged("DateTo");
                CheckDateTimeLimits(false);

                Load();
            }
        }

        /// <summary>
        /// Keeps DateFrom no later than DateTo by resetting the side that was just changed to
        /// today, and tells the view of the reset.
        /// </summary>
        void CheckDateTimeLimits(bool changedDateFrom = false)
        {
            // Equal dates pass. Example: with DateTo today, setting DateFrom to tomorrow shows
            // StatsDateToError and puts DateFrom back to today.
            if (_dateFrom > _dateTo)
            {
                if (changedDateFrom)
                {
                    MessageBox.ShowErrorMessage(Resources.StatsDateToError);
                    _dateFrom = DateTime.Today;
                    RaisePropertyChanged("DateFrom");
                }
                else
                {
                    MessageBox.ShowErrorMessage(Resources.StatsDateFromError);
                    _dateTo = DateTime.Today;
                    RaisePropertyChanged("DateTo");
                }
            }

            // This runs on every check, not only when a date was reset.
            RaiseEvent(UpdateDateLimits);
        }

        public bool ShowCountColumn
        {
            get
            {
                // Always true; nothing in this class changes it.
                return true;
            }
        }

        public bool DoDeleteAfter
        {
            get { return Settings.Instance.StatsDoDelete; }
            set
            {
                // The flag is set before the setting is written. Nothing in this class sets it
                // back to false.
                DeleteDaysChanged = true;
                Settings.Instance.StatsDoDelete = value;
                RaisePropertyChanged("DoDeleteAfter");
                Load();
            }
        }

        public int DeleteAfterDays
        {
            get { return Settings.Instance.StatisticsDays; }
            set
            {
                DeleteDaysChanged = true;
                Settings.Instance.StatisticsDays = value;
                RaisePropertyChanged("DeleteAfterDays");
                Load();
            }
        }

        // has changed
        public bool DeleteDaysChanged { get; private set; }

        public StatsViewModel()
        {
            // The fields are set directly to avoid the setters' checks and loads, so Load runs
            // once at the end. Both dates start at today, so the default range covers today only.
            _dateTo = DateTime.Today;
            _dateFrom = DateTime.Today;
            _showSummary = false;

            Load();
        }

        /// <summary>
        /// Loads stats.txt for display.
        /// </summary>
        public void Load()
        {
            var stats = new List<Statistic>();

            // Both lists are reset first, so a null or empty file leaves empty lists rather than
            // stale ones.
            StatsViewList = new List<Statistic>();
            SummaryViewList = new List<StatSummary>();

            try
            {
                // read stats.txt file
                stats = StatsFile.Read();

                if(stats != null && stats.Count > 0)
                {
                    // sort descending by date -> then set resulting list as datasource
                    StatsViewList = stats.OrderByDescending(e => e.Date).ToList();

                    if(ShowSummary)
                    {
                        DateTime? dateFrom = _dateFrom;
                        // The end bound is moved to 23:59:59 of DateTo so entries later on that
                        // day are included. For example, a DateTo of 10 March gives 10 March
                        // 23:59:59.
                        DateTime? dateTo = _dateTo.AddHours(23).AddMinutes(59).AddSeconds(59);

                        if (!dateFrom.HasValue || !dateTo.HasValue)
                        {
                            SummaryViewList = null;
                            return;
                        }

                        // filter stats between from and to date

                        List<Statistic> filtered = new List<Statistic>();
                        foreach (var s in stats)
                        {
                            // Both bounds are inclusive. The filter reads the unsorted stats list.
                            if (s.Date >= dateFrom && s.Date <= dateTo)
                            {
                                filtered.Add(s);
                            }
                        }

                        // transform into summary view

                        Dictionary<string, StatSummary> summaryTmp = new Dictionary<string, StatSummary>();

                        foreach (var f in filtered)
                        {
                            // The key joins user and survey name with a character neither holds, so
                            // "ab"+"c" and "a"+"bc" keep their own rows.
                            string key = f.User + "\0" + f.SurveyName;
                            if (!summaryTmp.ContainsKey(key))
                            {
                                // The first record for a key creates a row with both totals at
                                // zero.
                                summaryTmp.Add(key, new StatSummary()
                                {
                                    User = f.User,
                                    SurveyName = f.SurveyName,
                                    CompletedCount = 0,
                                    UploadedCount = 0
                                });
                            }

                            // Each record adds its Count to one total depending on its Type; other
                            // types add nothing. Example: a Completed record with Count 3 and an
                            // Uploaded record with Count 2 for the same pair give one row showing
                            // 3 and 2.
                            summaryTmp[key].CompletedCount += (f.Type == StatType.Completed ? f.Count : 0);
                            summaryTmp[key].UploadedCount += (f.Type == StatType.Uploaded ? f.Count : 0);
                        }

                        // No sort is applied to the summary rows.
                        SummaryViewList = summaryTmp
                            .Select(kvp => kvp.Value)
                            .ToList();
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure while reading or summarising is logged, and both lists fall back to
                // empty.
                Logging.Instance.LogMessage("Exception loading Stats: " + ex.ToString());

                StatsViewList = new List<Statistic>();
                SummaryViewList = new List<StatSummary>();
            }
        }
    }
}
