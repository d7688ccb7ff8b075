/*
 * Checks the statistics view model and the HTML export against a statistics file that
 * RecordStatistics rebuilds before each test. That file holds six entries: four written through
 * StatsFile's Set methods today, one from yesterday noon and one from five days ago. The view
 * model and Locator.Stats read that file, so each test seeds it first and then sets dates, summary
 * or keep-days options. The export test reaches two private static StatsExport methods through
 * reflection and takes the page head and tail from the out arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SolvaTix.Utils;
using SymeMex.Models;
using Xunit;

namespace SymeMex.Tests
{
    public class StatsTests
    {
        /// <summary>
        /// Records as the program does (now), plus entries 1 and 5 days old written directly. The
        /// file path is fixed at first use, so earlier tests' entries are cleared first.
        /// </summary>
        static void RecordStatistics()
        {
            // Writing an empty list first leaves exactly the six entries below, whatever earlier
            // tests recorded.
            StatsFile.Write(new List<Statistic>());
            StatsFile.SetCompleted(Guid.NewGuid(), "S1", "anna");
            // A second completion for the same user and survey makes anna/S1 sum to a completed
            // count of 2.
            StatsFile.SetCompleted(Guid.NewGuid(), "S1", "anna");
            // One Uploaded entry whose Count is 2 gives anna/S1 an uploaded count of 2 with a
            // single entry.
            StatsFile.SetUploaded(Guid.NewGuid(), "S1", "anna", 2);
            StatsFile.SetCompleted(Guid.NewGuid(), "S1", "ben");
            List<Statistic> stats = StatsFile.Read();
            // Noon yesterday falls on or after a DateFrom of yesterday's midnight, so the S2 row
            // is in range.
            stats.Add(new Statistic { Date = DateTime.Today.AddDays(-1).AddHours(12), SurveyName = "S2", User = "anna", Type = StatType.Completed, Count = 1 });
            stats.Add(new Statistic { Date = DateTime.Today.AddDays(-5), SurveyName = "S1", User = "anna", Type = StatType.Completed, Count = 1 });
            StatsFile.Write(stats);
        }

        [Fact]
        public void SummaryAddsUpCountsPerUserAndSurveyForTheChosenDates()
        {
            TestEnvironment.Init();
            RecordStatistics();
            var model = new StatsViewModel();

            model.DateFrom = DateTime.Today.AddDays(-1);
            model.ShowSummary = true;

            // Keys are "user/survey", so each summary row must be unique per pair; a duplicate key
            // would make ToDictionary throw.
            var rows = model.SummaryViewList.ToDictionary(s => s.User + "/" + s.SurveyName, s => (s.CompletedCount, s.UploadedCount));
            // The five-day-old entry is before DateFrom, so only anna/S1, anna/S2 and ben/S1
            // remain.
            Assert.Equal(3, rows.Count);
            Assert.Equal((2, 2), rows["anna/S1"]);
            Assert.Equal((1, 0), rows["anna/S2"]);
            Assert.Equal((1, 0), rows["ben/S1"]);
            // All six entries are expected in the detailed list, the five-day-old one included,
            // while the summary uses only the date range.
            Assert.Equal(6, model.StatsViewList.Count);

            // An end date before the start date is refused and reset to today.
            model.DateTo = DateTime.Today.AddDays(-2);
            Assert.Equal(DateTime.Today, model.DateTo);
        }

        [Fact]
        public void KeepingNDaysDropsOlderEntriesFromTheListAndTheFile()
        {
            TestEnvironment.Init();
            RecordStatistics();
            var model = new StatsViewModel();

            model.DoDeleteAfter = true;
            model.DeleteAfterDays = 3;
            // Writing the view list back puts the trimmed list into the file that the asserts
            // below read.
            StatsFile.Write(model.StatsViewList);
            // Settings.Instance is process-wide, so the delete option is turned back off after
            // use.
            Settings.Instance.StatsDoDelete = false;

            Assert.True(model.DeleteDaysChanged);
            // Of the six entries only the five-day-old one is older than three days, which leaves
            // 5.
            Assert.Equal(5, StatsFile.Read().Count);
            Assert.DoesNotContain(StatsFile.Read(), s => s.Date < DateTime.Today.AddDays(-3));
        }

        [Fact]
        public void HtmlReportHoldsOneRowPerStatisticInsideTheTableBody()
        {
            TestEnvironment.Init();
            RecordStatistics();
            MethodInfo parts = typeof(StatsExport).GetMethod("GetHTMLFileParts", BindingFlags.NonPublic | BindingFlags.Static);
            MethodInfo rows = typeof(StatsExport).GetMethod("GetStatsHTMLStrings", BindingFlags.NonPublic | BindingFlags.Static);

            foreach (bool summary in new[] { false, true })
            {
                Locator.Stats.ShowSummary = summary;
                object[] html = new object[3];

                // Reflection copies out-parameter values back into the argument array, so html[1]
                // and html[2] hold the parts once the call returns true.
                Assert.True((bool)parts.Invoke(null, html));
                var lines = (List<string>)rows.Invoke(null, null);

                Assert.EndsWith("<tbody>", (string)html[1]);
                Assert.StartsWith("</tbody>", ((string)html[2]).TrimStart());
                // In detail mode every entry gives one row, so 6; in summary mode two rows are
                // expected.
                Assert.Equal(summary ? 2 : 6, lines.Count(l => l.StartsWith("<tr")));
                // The predicate compares with summary, so summary mode needs a line holding
                // anna/S1 with counts 2 and 2, and detail mode only needs a line without it.
                Assert.Contains(lines, l => l.Contains("<td>anna</td><td>S1</td><td align=\"center\">2</td><td align=\"center\">2</td>") == summary);
            }
            // Locator.Stats is shared, so summary mode is switched off for later tests.
            Locator.Stats.ShowSummary = false;
        }
    }
}
