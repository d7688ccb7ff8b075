/*
 * Builds an index record for one uploaded responses file from its path. A .txt results file is
 * first packed into a zip by ResultsUploadService.ZipResultsFiles, and the entry then describes
 * that zip instead. The zip's dot-separated name is parsed into survey id, response GUID and
 * count. IsValid ends false as soon as any attempted step fails.
 */
using System;
using System.Web;
using System.IO;
using System.IO.Compression;

namespace SymeMex.Operations.Services
{
    public class ResponsesIndexEntry
    {
        public string Filename { get; set; }
        public string SurveyId { get; set; }
        public string SurveyStatsName { get; set; }
        public int Count { get; set; }

        public Guid ResponseGuid { get; set; }
        public bool IsValid { get; set; }

        public bool ContainsAttachments { get; set; }
        public bool ContainsEmailAlerts { get; set; }

        public ResponsesIndexEntry(string filepath)
        {
            var success = true;
            var path = filepath;
            if (System.IO.Path.GetExtension(path) == ".txt")
            {
                var resultsFileName = System.IO.Path.GetFileName(path);
                var resultsFolder = System.IO.Path.GetDirectoryName(path);
                var userFolder = System.IO.Path.GetDirectoryName(resultsFolder);
                // Example: ".../user/Results/My%20Survey.{guid}.txt" gives a surveyPath of
                // ".../user/Surveys/My Survey", a Surveys folder beside the results folder.
                var surveyPath = System.IO.Path.Combine(userFolder, "Surveys", HttpUtility.UrlDecode(resultsFileName.Split('.')[0]));

                // The file name needs a dot before the extension, or this index throws. An
                // unparsable GUID is replaced with a fresh one so zipping can still go ahead.
                var guidPart = System.IO.Path.GetFileName(path).Split('.')[1];
                var guid = Guid.Empty;
                if (!Guid.TryParse(guidPart, out guid))
                {
                    guid = Guid.NewGuid();
                }

                var zipFileName = string.Empty;
                var containsAttachments = false;
                var containsEmailAlerts = false;
                success = ResultsUploadService.ZipResultsFiles(path, guid, surveyPath, resultsFolder, out zipFileName,
                    out containsAttachments, out containsEmailAlerts);
                // The path moves to the zip only when zipping succeeded and returned a name.
                // Otherwise a path still ending in .txt fails the .zip check below, so the entry
                // becomes invalid.
                if (success && zipFileName != string.Empty)
                {
                    path = zipFileName;
                }
            }
            if (success)
            {
                if (System.IO.Path.GetExtension(path) == ".zip")
                {
                    bool containsAttachment;
                    bool containsEmailAlert;
                    SolvaTix.Zip.CheckContents(path, out containsAttachment, out containsEmailAlert);
                    ContainsAttachments = containsAttachment;
                    ContainsEmailAlerts = containsEmailAlert;
                    // Example: "My%20Survey.{guid}.5.zip" splits into three parts, giving SurveyId
                    // "My Survey", the parsed ResponseGuid and Count 5.
                    var split = Path.GetFileNameWithoutExtension(path).Split('.');
                    if (split.Length >= 2)
                    {
                        Filename = Path.GetFileName(path);
                        var parsedGuid = Guid.Empty;
                        // A bad GUID leaves ResponseGuid empty and the entry not valid, whatever the
                        // count.
                        success = Guid.TryParse(Filename.Split('.')[1], out parsedGuid);
                        if (success)
                        {
                            ResponseGuid = parsedGuid;
                        }
                        SurveyId = GetSurveyId(Filename);
                        SurveyStatsName = GetStatsName(Filename);

                    }
                    var count = 0;
                    if (split.Length >= 3)
                    {
                        // This is ANDed with the GUID result, so a bad count or a bad GUID leaves
                        // Count at 0.
                        success = int.TryParse(split[2], out count) && success;
                    }
                    if (success)
                    {
                        Count = count;
                    }
                }
                else
                {
                    // Any path that is neither .txt nor .zip gives an invalid entry.
                    success = false;
                }
            }
            IsValid = success;
        }



        /// <summary>
        /// Both helpers URL-decode the text before the first dot, turning "My%20Survey" into "My
        /// Survey".
        /// </summary>
        public string GetSurveyId(string filename)
        {
            return HttpUtility.UrlDecode(Filename.Split('.')[0]);
        }
        public string GetStatsName(string filename)
        {
            return HttpUtility.UrlDecode(filename.Split('.')[0]);
        }
    }
}
