/*
 * Data holder carrying a user, survey name and folder, a survey state string, attachments and a
 * partial save name.
 */
using CyveNex;

namespace SymeMex
{
	public class SurveySaveState
	{
		public SurveySaveState()
		{
		}

		public User CurrentUser { get; set; }

		public string SurveyName { get; set; }

		public string SurveyFolderName { get; set; }

		public string SurveyStateData { get; set; }

		public SolvaTix.AttachmentsDict<string, string> Attachments { get; set; }

		public string PartialSaveName { get; set; }
	}
}
