/*
 * Localisation helper whose SetLocale ignores its argument and whose culture query returns the
 * thread's current UI culture.
 */
using System.Globalization;
using System.Threading;

namespace UsingResxLocalization.WPF
{
    public class Localize : ILocalize
    {
        public void SetLocale(CultureInfo ci)
        {
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            return Thread.CurrentThread.CurrentUICulture;
        }
    }
}
