/*
 * Screens that IScreenNavigation.GoToScreen accepts, numbered from Login = 0 to Self = 15.
 */
namespace SymeMex.Models
{
    public enum Screen
    {
        Login,
        LoginAppear,
        SelectSurvey,
        Survey,
        Settings,
        SetURL,
        Statistics,
        Help,
        About,
        SiteId,
        Signature,
        Microphone,
        SupportUpload,
        ManagePartials,
        LocationDialog,
        Self
    }
}
