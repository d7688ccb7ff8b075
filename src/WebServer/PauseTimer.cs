namespace WebServer
{
    /// <summary>
    /// Counts the dialogs that hold the survey's idle timer; the timer runs only while the count is
    /// zero. The count lives on the survey view model (TimerPauseCount), so a new survey starts at 0.
    /// </summary>
    public static class PauseTimer
    {
        private static readonly object padlock = new object();

        public static void Pause()
        {
            lock (padlock)
            {
                SolvaTix.Utils.Locator.Survey.TimerPauseCount++;
            }
        }

        /// <summary>
        /// Releases one pause; more Continue calls than pauses leave the count at zero.
        /// </summary>
        public static void Continue()
        {
            lock (padlock)
            {
                if (SolvaTix.Utils.Locator.Survey.TimerPauseCount > 0)
                {
                    SolvaTix.Utils.Locator.Survey.TimerPauseCount--;
                }
            }
        }

        public static bool GetPaused()
        {
            return SolvaTix.Utils.Locator.Survey.TimerPauseCount > 0;
        }
    }
}
