/*
 * Media actions, each mapped through StringValue to its identifying string key.
 */
namespace SolvaTix
{
    public enum MediaClickOptions
    {
        [StringValue("fileupload")]     Upload,
        [StringValue("filedelete")]     Remove,
        [StringValue("signaturesave")]  SignatureSave
    }
}
