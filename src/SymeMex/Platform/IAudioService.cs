namespace SymeMex.Platform
{
    /// <summary>
    /// Recording calls report success as a bool, while playback calls return nothing.
    /// </summary>
    public interface IAudioService
    {
        void SetFilePath(string path);
        string GetFilePath();
        bool MicrophoneIsAvailable { get; }
        bool RecordStart();
        bool RecordPause();
        bool RecordResume();
        /// <summary>
        /// insertPoint is a double, like GetFileDuration, unlike the integer millisecond
        /// PlayerPosition.
        /// </summary>
        bool RecordResumeAt(double insertPoint);
        void RecordFinish();
        double GetFileDuration();
        /// <summary>
        /// Joins the given files into outputFile, and the bool reports success.
        /// </summary>
        bool ConcatFiles(string[] audioFiles, string outputFile);

        bool IsRecording { get; }
        bool RecordingIsPaused { get; }

        void PlayerReset();              //for file running and not ready to start
        void PlayerInitialise();         //Create new player instance
        void PlayerUnitialise();         //Remove player instance freeing its system resource
        void PlaybackStart();
        void PlaybackPause();
        void PlaybackResume();
        void PlaybackFinish();
        bool IsPlaying { get;  }
        bool PlaybackIsPaused { get;  }
        int PlayerDuration { get;  }    // The upper limit on the duration of the playback. 
        int PlayerPosition { get; set; }   // Playback position in milliseconds
        void EndSession();
    }
}
