/*
 * Gets the current culture and sets the locale to a given CultureInfo.
 */
using System.Globalization;
using System.Resources;

namespace UsingResxLocalization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
