using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolvaTix;
using SymeMex.Operations.Commands;

namespace SymeMex.Models
{
    /// <summary>
    /// The partial saves of a survey: the list the ManagePartials screen shows, resuming and
    /// deleting one, and the checks the save dialog and survey screen make.
    /// </summary>
    public class ManagePartialsViewModel : BaseViewModel
    {
        private List<SurveySaveState> _partials = new List<SurveySaveState>();
        public List<SurveySaveState> Partials
        {
            get { return _partials; }
            set
            {
                _partials = value;
                RaisePropertyChanged("Partials");
            }
        }

        private SurveySaveState _selectedPartial;
        public SurveySaveState SelectedPartial
        {
            get { return _selectedPartial; }
            set
            {
                _selectedPartial = value;
                RaisePropertyChanged("SelectedPartial");
            }
        }

        public bool HasPartials(string surveyFolder)
        {
            string folder = SurveySaveFile.Folder(surveyFolder);
            return Directory.Exists(folder) && Directory.GetFiles(folder, "*" + SurveySaveFile.EXTENSION).Length > 0;
        }

        public bool PartialExists(string surveyFolderName, string partialName)
        {
            return File.Exists(SurveySaveFile.PathOf(surveyFolderName, partialName));
        }

        /// <summary>
        /// "Partial 1", "Partial 2", ...: the first name not yet used for the survey.
        /// </summary>
        public string CreateNewPartialName(string surveyFolder)
        {
            int number = 1;
            while (PartialExists(surveyFolder, "Partial " + number.ToString()))
            {
                number++;
            }
            return "Partial " + number.ToString();
        }

        /// <summary>
        /// Reads the partial saves of the survey in Locator.Survey into Partials, in natural order of name.
        /// </summary>
        public void LoadPartials()
        {
            List<SurveySaveState> partials = new List<SurveySaveState>();
            string folder = SurveySaveFile.Folder(SolvaTix.Utils.Locator.Survey.Surveyfoldername);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*" + SurveySaveFile.EXTENSION))
                {
                    try
                    {
                        partials.Add(SurveySaveFile.Load(file));
                    }
                    catch (Exception e)
                    {
                        Logging.Instance.LogMessage("Cannot read partial save " + file + ": " + e.Message);
                    }
                }
            }
            Partials = partials.OrderBy(p => p.PartialSaveName, Comparer<string>.Create(SurveyManager.CompareNatural)).ToList();
            SelectedPartial = null;
        }

        /// <summary>
        /// Makes the partial the running interview of Locator.Survey.
        /// </summary>
        public void Resume(SurveySaveState partial)
        {
            SolvaTix.Utils.Locator.Survey.Resume(partial);
        }

        /// <summary>
        /// Deletes the partial save and its attachment files, then reloads the list.
        /// </summary>
        public void Delete(SurveySaveState partial)
        {
            if (partial.Attachments != null)
            {
                foreach (string file in partial.Attachments.Values.Where(File.Exists))
                {
                    File.Delete(file);
                }
            }
            File.Delete(SurveySaveFile.PathOf(SolvaTix.Utils.Locator.Survey.Surveyfoldername, partial.PartialSaveName));
            Logging.Instance.LogMessage("Deleted partial save " + partial.PartialSaveName);
            LoadPartials();
        }
    }
}
