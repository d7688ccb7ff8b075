/*
 * Exports the statistics held by the Stats view model to an HTML file whose path comes from
 * SaveToLocation. SaveStats gets the path, then GetHTMLFileParts splits a Statistics template into
 * three pieces around its <body> and <tbody> tags, and GetStatsHTMLStrings builds one table row
 * per entry. Both helpers read the same ShowSummary flag, so the summary template is paired with
 * summary rows and the detailed template with detailed rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SymeMex.Models;
using SolvaTix;

namespace SymeMex
{
    public static class StatsExport
    {
        public static void SaveStats()
        {
            try
            {
                string filepath = string.Empty;

                SaveToLocation save = new SaveToLocation();

                // When no location is returned, nothing is written and no message is shown.
                if (save.GetStatsFileLocation(out filepath))
                {
                    string htmlstart = string.Empty, htmlmid = string.Empty, htmlend = string.Empty;

                    // The file is opened only after the template splits; on a split failure the
                    // helper has already shown its own error.
                    if (GetHTMLFileParts(out htmlstart, out htmlmid, out htmlend))
                    {

                        // Passing false overwrites any existing file at the path rather than
                        // appending to it.
                        using (StreamWriter file = new StreamWriter(filepath, false))
                        {
                            file.Write(htmlstart);
                            file.Write("<p class=\"style3\">  <strong>Statistics</strong></p>");
                            file.Write(htmlmid);

                            // Rows go between the <tbody> tag that ends htmlmid and the rest of
                            // the template held in htmlend.
                            foreach (string s in GetStatsHTMLStrings())
                            {
                                file.WriteLine(s);
                            }
                            file.Write(htmlend);
                            file.Close();
                        }
                        SymeMex.UI.MessageBox.ShowMessage("Successfully saved the statistics.", null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the location lookup, the template load or the writing is
                // logged here and reported as a save failure.
                Logging.Instance.LogMessage("SaveStats Exception:" + ex.ToString());
                SymeMex.UI.MessageBox.ShowErrorMessage("Unable to save the file.  Please make sure you SD card is accessible.", null);
            }
        }

        /// <summary>
        /// Splits the template into the text up to and including &lt;body&gt;, the text from there
        /// up to and including the next &lt;tbody&gt;, and the remainder. For example
        /// "&lt;html&gt;&lt;body&gt;&lt;table&gt;&lt;tbody&gt;&lt;/tbody&gt;&lt;/table&gt;&lt;/body&gt;&lt;/html&gt;"
        /// gives "&lt;html&gt;&lt;body&gt;", "&lt;table&gt;&lt;tbody&gt;" and
        /// "&lt;/tbody&gt;&lt;/table&gt;&lt;/body&gt;&lt;/html&gt;".
        /// </summary>
        static bool GetHTMLFileParts(out string htmlstart, out string htmlmid, out string htmlend)
        {
            htmlstart = string.Empty; 
            htmlmid = string.Empty; 
            htmlend = string.Empty;            

            bool success = false;
           
            string html;

            if (Utils.Locator.Stats.ShowSummary)
            {
                html = FolderHelper.GetHtmlFile("Statistics", "StatisticsSummary", out string assetsfolder);
            }
            else
            {
                html = FolderHelper.GetHtmlFile("Statistics", "Statistics", out string assetsfolder);
            }

            // IndexOf looks for the exact text "<body>", so a tag with attributes such as <body
            // class="x"> is not matched and the save stops here.
            int index = html.IndexOf("<body>");
            if (index < 0)
            {
                Logging.Instance.LogMessage("SaveStats Exception <body> not exist.");
                SymeMex.UI.MessageBox.ShowErrorMessage("Unable to save the file - error in the html.", null);
                return false;
            }

            index = index + "<body>".Length;
            htmlstart = html.Substring(0, index);
            htmlmid = html.Substring(index);
            
            // The <tbody> search runs only on the text after <body>, so a <tbody> earlier in the
            // head is never used.
            index = htmlmid.IndexOf("<tbody>");
            if (index < 0)
            {
                Logging.Instance.LogMessage("SaveStats Exception <tbody> not exist.");
                SymeMex.UI.MessageBox.ShowErrorMessage("Unable to save the file - errors in the html.", null);
                return false;
            }

            index = index + "<tbody>".Length;
            htmlend = htmlmid.Substring(index);
            htmlmid = htmlmid.Substring(0, index);

            // Because htmlstart ends with <body> and htmlmid ends with <tbody>, only a blank or
            // whitespace htmlend can fail here, and no message is shown for it.
            if (!string.IsNullOrWhiteSpace(htmlstart) && !string.IsNullOrWhiteSpace(htmlmid) && !string.IsNullOrWhiteSpace(htmlend))
            {
                success = true;
            }
            return success;
        }

        static List<string> GetStatsHTMLStrings()
        {
            List<string> rows = new List<string>();
            try
            {
                if (Utils.Locator.Stats.ShowSummary)
                {
                    // The flag flips after each row, so rows 1, 3 and 5 get e9e9e9 and rows 2 and
                    // 4 get f5f5f5.
                    bool color = true;
                    foreach (StatSummary s in Utils.Locator.Stats.SummaryViewList)
                    {
                        string row = "<tr bgcolor=\"#";
                        if (color)
                        { row += "e9e9e9"; ; }
                        else
                        { row += "f5f5f5"; }

                        // Summary columns run user, survey, completed count, uploaded count.
                        row += "\"><td>";
                        row += s.User;
                        row += "</td><td>";
                        row += s.SurveyName;
                        row += "</td><td align=\"center\">";
                        row += s.Completed;
                        row += "</td><td align=\"center\">";
                        row += s.Uploaded;
                        row += "</td></tr>";

                        rows.Add(row);

                        color = !color;
                    }                  
                }
                else
                {
                    bool color = true;
                    foreach (Statistic s in Utils.Locator.Stats.StatsViewList)
                    {
                        string fontTag;
                        // Uploaded entries get a coloured font in the type column; every other
                        // type is shown in black.
                        if (s.Type == StatType.Uploaded)
                        { fontTag = "<font color=\"#3d46b6\">"; }
                        else
                        { fontTag = "<font color=\"#000000\">"; }

                        string row = "<tr bgcolor=\"#";
                        if (color)
                        { row += "e9e9e9"; }
                        else
                        { row += "f5f5f5"; }

                        row += "\"><td align=\"center\">";
                        // Date and time go into separate cells with a fixed day-month-year order
                        // and a 24-hour clock.
                        row += s.Date.ToString("dd/MM/yyyy");
                        row += "</td><td align=\"center\">";
                        row += s.Date.ToString("HH:mm:ss");
                        row += "</td><td align=\"center\">";
                        row += s.User;
                        row += "</td><td align=\"center\">";
                        row += s.SurveyName;
                        row += "</td><td align=\"center\">";
                        row += fontTag;
                        row += s.Type.ToString();
                        row += "</font></td><td align=\"center\">";
                        row += s.Count.ToString();
                        row += "</td></tr>";

                        rows.Add(row);

                        color = !color;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception keeps the rows built so far, so the saved file can hold a partial
                // table with no error shown to the user.
                Logging.Instance.LogMessage("Statistics GetStatsHTMLStrings Exception:" + ex.ToString());
            }
            return rows;
        }
    }
}
