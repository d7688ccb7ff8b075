using SolvaTix;
using SymeMex.Operations.Commands;

namespace SymeMex.Models
{
    /// <summary>
    /// The recording attached to a survey field. Long recordings are made in parts,
    /// "&lt;name&gt;.m4a" then "&lt;name&gt;.EXTRA.&lt;n&gt;.m4a", joined before upload.
    /// </summary>
    public class MicrophoneViewModel : BaseViewModel
    {
        private string _filePath = string.Empty;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// False always: the desktop has no recorder (IAudioService) to join recording parts with.
        /// </summary>
        public bool CombineFiles(string surveyFolder, string attachment, out string finalRecording)
        {
            finalRecording = string.Empty;
            Logging.Instance.LogMessage("CombineFiles: the desktop has no recorder to join parts with, " + attachment + " is sent as it is.");
            return false;
        }
    }
}
