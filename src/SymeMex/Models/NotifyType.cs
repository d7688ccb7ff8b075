/*
 * Notification severity. Info is set to 1, so Warning is 2.
 */
namespace SymeMex.Models
{
    public enum NotifyType
    {
        Info = 1,
        Warning
    }
}
