using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolvaTix;
using SymeMex.Operations.Commands;
using SymeMex.Platform;
using TinyIoC;

namespace SymeMex.Models
{
    /// <summary>
    /// The recording attached to a survey field. Long recordings are made in parts,
    /// "&lt;name&gt;.m4a" then "&lt;name&gt;.EXTRA.&lt;n&gt;.m4a", joined before upload.
    /// </summary>
    public class MicrophoneViewModel : BaseViewModel
    {
        private const string EXTRA = ".EXTRA.";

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
        /// Joins the parts of the recording that attachment belongs to into "&lt;name&gt;.m4a" with
        /// the platform's audio service and deletes the extra parts. False when the platform has no
        /// audio service (the desktop records nothing) or the join fails.
        /// </summary>
        public bool CombineFiles(string surveyFolder, string attachment, out string finalRecording)
        {
            finalRecording = string.Empty;
            IAudioService audio;
            try
            {
                audio = TinyIoCContainer.Current.Resolve<IAudioService>();
            }
            catch (Exception)
            {
                Logging.Instance.LogMessage("CombineFiles: no audio service on this platform, " + attachment + " is sent as it is.");
                return false;
            }
            string folder = Path.GetDirectoryName(attachment);
            string name = Path.GetFileName(attachment);
            name = name.Substring(0, name.IndexOf(EXTRA, StringComparison.Ordinal));
            string first = Path.Combine(folder, name + ".m4a");
            List<string> parts = Directory.GetFiles(folder, name + EXTRA + "*.m4a")
                .OrderBy(f => { int n; int.TryParse(Path.GetFileNameWithoutExtension(f).Substring(name.Length + EXTRA.Length), out n); return n; })
                .ToList();
            if (File.Exists(first))
            {
                parts.Insert(0, first);
            }
            string joined = Path.Combine(folder, name + ".joined.m4a");
            if (!audio.ConcatFiles(parts.ToArray(), joined))
            {
                return false;
            }
            foreach (string part in parts)
            {
                File.Delete(part);
            }
            File.Move(joined, first);
            finalRecording = first;
            return true;
        }
    }
}
