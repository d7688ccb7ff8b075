using System;
using System.IO;
using System.Xml.Serialization;
using SolvaTix;

namespace SymeMex
{
    /// <summary>
    /// Partial saves: one SurveySaveState per file, Partials/&lt;survey folder name&gt;/&lt;save name&gt;.xml
    /// under the signed-in user's folder.
    /// </summary>
    public static class SurveySaveFile
    {
        public const string EXTENSION = ".xml";

        /// <summary>
        /// The partials folder of a survey; a full survey folder path or just its name may be given.
        /// </summary>
        public static string Folder(string surveyFolder)
        {
            return Path.Combine(FolderHelper.PartialsFolder, Path.GetFileName(surveyFolder.TrimEnd('\\', '/')));
        }

        public static string PathOf(string surveyFolder, string partialName)
        {
            return Path.Combine(Folder(surveyFolder), partialName + EXTENSION);
        }

        public static void Save(SurveySaveState state)
        {
            string file = PathOf(state.SurveyFolderName, state.PartialSaveName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (StreamWriter writer = new StreamWriter(file))
            {
                new XmlSerializer(typeof(SurveySaveState)).Serialize(writer, state);
            }
        }

        public static SurveySaveState Load(string file)
        {
            using (StreamReader reader = new StreamReader(file))
            {
                return (SurveySaveState)new XmlSerializer(typeof(SurveySaveState)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Removes the partial save the running interview was resumed from or saved as, once that
        /// interview is finished with. Its attachments stay, as the response now lists them.
        /// </summary>
        public static void Delete()
        {
            var survey = SolvaTix.Utils.Locator.Survey;
            if (!string.IsNullOrEmpty(survey.PartialSaveName))
            {
                string file = PathOf(survey.Surveyfoldername, survey.PartialSaveName);
                try
                {
                    File.Delete(file);
                    Logging.Instance.LogMessage("Deleted partial save " + file);
                }
                catch (Exception e)
                {
                    Logging.Instance.LogMessage("Could not delete partial save " + file + ": " + e.Message);
                }
            }
            survey.PartialSaveName = string.Empty;
            survey.HasPartial = false;
        }
    }
}
