/*
 * Holds one per-user, per-survey row of completed and uploaded counts, with a string form of each
 * count for display and export.
 */
namespace SymeMex
{
    public class StatSummary
    {        
        public string SurveyName { get; set; }
        public string User { get; set; }
        public int UploadedCount { get; set; }
        public string Uploaded { get { return this.UploadedCount.ToString(); } }
        public int CompletedCount { get; set; }
        public string Completed { get { return this.CompletedCount.ToString(); } }
    }
}
