/*
 * WCF contract for sending support data in numbered parts. A client can check a reference number,
 * ask which sections are missing for a given file size and section count, and upload each part.
 * Every operation returns a ServerErrorCode through an out parameter.
 */
using System.ServiceModel;

namespace SupportUploadShared
{
    [ServiceContract]
    public interface ISupportUpload
    {
        [OperationContract]
        bool IsRefNoValid(string refNumber, out ServerErrorCode ErrorCode);

        [OperationContract]
        bool GetMissingParts(string refNumber, int filesize, int SectionsCount, out int[] MissingSections, out ServerErrorCode ErrorCode);

        [OperationContract]
        void DoUpload(string refNumber, byte[] data, int part, int numberOfParts, out ServerErrorCode ErrorCode);
    }
}
