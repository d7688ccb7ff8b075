using System.IO;
using CyveNex;

namespace SolvaTix
{
    /// <summary>
    /// The folders of the signed-in user under the data folder, and the files that describe a
    /// survey folder.
    /// </summary>
    public static class FolderHelper
    {
        public static string CustomerFolder
        {
            get { return Path.Combine(AppData.DataFolder, UsersData.Instance.UserFolderName); }
        }

        public static string SurveyFolder
        {
            get { return Path.Combine(CustomerFolder, Constants.SURVEYS_FOLDER); }
        }

        public static string PartialsFolder
        {
            get { return Path.Combine(CustomerFolder, Constants.PARTIALS_FOLDER); }
        }

        public static string ResultsFolder
        {
            get { return Path.Combine(CustomerFolder, Constants.RESULTS_FOLDER); }
        }

        public static void SetupUserFolders()
        {
            Directory.CreateDirectory(SurveyFolder);
            Directory.CreateDirectory(PartialsFolder);
            Directory.CreateDirectory(ResultsFolder);
        }

        /// <summary>
        /// The survey's name from Name.ini, or an empty string when there is none.
        /// </summary>
        public static string Name(string surveyFolder)
        {
            string file = Path.Combine(surveyFolder, Constants.NAME_FILE);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
        }

        public static bool SurveyPaused(string surveyFolder)
        {
            return File.Exists(Path.Combine(surveyFolder, Constants.PAUSED_FILE));
        }

        /// <summary>
        /// Copies an asset folder, with its subfolders, to the same place under the data folder.
        /// </summary>
        public static void CopyAssetToData(string assetPath, string dataPath)
        {
            string source = Path.Combine(AssetManager.GetFolder(), assetPath);
            string target = Path.Combine(AppData.DataFolder, dataPath);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
        }

        public static string GetDemoSurveyFolder()
        {
            return Path.Combine(AssetManager.GetFolder(), "DemoSurveys");
        }

        /// <summary>
        /// Reads WebPages/folder/name.htm from the assets; assetsfolder is the folder it stands in.
        /// </summary>
        public static string GetHtmlFile(string folder, string name, out string assetsfolder)
        {
            assetsfolder = Path.Combine(AssetManager.GetFolder(), "WebPages", folder);
            return File.ReadAllText(Path.Combine(assetsfolder, name + ".htm"));
        }
    }
}
