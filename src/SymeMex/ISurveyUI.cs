/*
 * Survey view hooks: start a timer, and run JavaScript with its result returned as a string.
 */
namespace SymeMex
{
    public interface ISurveyUI
    {
        void StartTimer();
        string RunJavascript(string js, bool bSetTouched);
    }
}
