using System;

namespace SymeMex
{
    /// <summary>
    /// A script for the survey page to run; Touched says whether it counts as the respondent
    /// touching the page.
    /// </summary>
    public class RunJavascriptEventArgs : EventArgs
    {
        public RunJavascriptEventArgs(string script, bool touched)
        {
            Script = script;
            Touched = touched;
        }

        public string Script { get; private set; }

        public bool Touched { get; private set; }
    }

    /// <summary>
    /// A media button clicked on the survey page, e.g. "fileupload_photo_medium_q3".
    /// </summary>
    public class HandleClickEventArgs : EventArgs
    {
        public HandleClickEventArgs(string selectionId)
        {
            SelectionId = selectionId;
        }

        public string SelectionId { get; private set; }
    }
}
