/*
 * Help topics, each tagged through StringValue with its page key string.
 */
namespace SolvaTix
{
    public enum HelpPage
    {
        [StringValue("help")]       Help,
        [StringValue("connecting")] Connecting,
        [StringValue("options")]    Options,
        [StringValue("statistics")] Statistics,
        [StringValue("troubleshooting")] Surveys
    }
}
