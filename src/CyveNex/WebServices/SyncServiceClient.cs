using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Serialization;
using Meridian.SnapWebservices;
using NetCFSvcUtility_75207029;

namespace CyveNex.WebServices
{
    /// <summary>
    /// Client of the sync server. Each call sends its request class as a SOAP 1.1 body through a
    /// request channel built from the binding, and reads the reply body into its response class.
    /// Connection failures surface as the channel's exceptions (EndpointNotFoundException or
    /// WebException), which the callers map to CONNECTION_FAILURE.
    /// </summary>
    public class SyncServiceClient
    {
        /// <summary>
        /// Every SOAP action is this prefix followed by the request class's XmlRoot element name.
        /// Invoke joins the two with nothing between them.
        /// </summary>
        private const string ACTION_NAMESPACE = "http://www.talvefen.com/";

        private readonly Binding binding;
        private readonly EndpointAddress address;

        public SyncServiceClient(Binding binding, EndpointAddress remoteAddress)
        {
            this.binding = binding;
            this.address = remoteAddress;
        }

        public bool IntUserLogin(string Username, string EncryptedPassword, string DeviceId, bool ForceLogin, out int ErrorCode, out string Message)
        {
            IntUserLoginResponse response = Invoke<IntUserLoginRequest, IntUserLoginResponse>(new IntUserLoginRequest(Username, EncryptedPassword, DeviceId, ForceLogin));
            ErrorCode = response.ErrorCode;
            Message = response.Message;
            return response.Result;
        }

        public int IntGetEncryptionKey(string Username, string EncryptedPassword, out string Serial, out string PublicKey)
        {
            IntGetEncryptionKeyResponse response = Invoke<IntGetEncryptionKeyRequest, IntGetEncryptionKeyResponse>(new IntGetEncryptionKeyRequest(Username, EncryptedPassword));
            Serial = response.Serial;
            PublicKey = response.PublicKey;
            return response.IntGetEncryptionKeyResult;
        }

        public void GetCapabilities(out ServerCapability[] capabilities, out int errorCode)
        {
            GetCapabilitiesResponse response = Invoke<GetCapabilitiesRequest, GetCapabilitiesResponse>(new GetCapabilitiesRequest());
            // A reply without the array element deserializes to null. An empty array is returned
            // instead, so callers can loop without a null check.
            capabilities = response.capabilities ?? new ServerCapability[0];
            errorCode = response.ErrorCode;
        }

        public int IntGetSurveysAvailable(string Username, string EncryptedPassword, string DeviceId, out SurveyInfo[] filedetails)
        {
            IntGetSurveysAvailableResponse response = Invoke<IntGetSurveysAvailableRequest, IntGetSurveysAvailableResponse>(new IntGetSurveysAvailableRequest(Username, EncryptedPassword, DeviceId));
            // As in GetCapabilities, a missing element becomes an empty array and is never null.
            filedetails = response.filedetails ?? new SurveyInfo[0];
            return response.ErrorCode;
        }

        public int IntGetSurvey(string Username, string Password, string Folder, string ServerPath, string ZipName, int WebHostVersion, out byte[] bfile)
        {
            IntGetSurveyResponse response = Invoke<IntGetSurveyRequest, IntGetSurveyResponse>(new IntGetSurveyRequest(Username, Password, Folder, ServerPath, ZipName, WebHostVersion));
            // bfile is null when the reply carries no file element, and it is passed on unchanged.
            bfile = response.bfile;
            return response.IntGetSurveyResult;
        }

        public int IntGetSurveySection(string Username, string Password, string Folder, string ServerPath, string ZipName, int WebHostVersion, string Version, int Start, int Length, out byte[] bfile)
        {
            IntGetSurveySectionResponse response = Invoke<IntGetSurveySectionRequest, IntGetSurveySectionResponse>(new IntGetSurveySectionRequest(Username, Password, Folder, ServerPath, ZipName, WebHostVersion, Version, Start, Length));
            bfile = response.bfile;
            return response.IntGetSurveySectionResult;
        }

        public bool IntGetMissingResultSections(string Folder, string ResponseId, int filesize, int SectionsCount, out int[] MissingSections, out int ErrorCode)
        {
            IntGetMissingResultSectionsResponse response = Invoke<IntGetMissingResultSectionsRequest, IntGetMissingResultSectionsResponse>(new IntGetMissingResultSectionsRequest(Folder, ResponseId, filesize, SectionsCount));
            // XmlSerializer leaves an empty array element as an empty array, so "nothing missing"
            // arrives as new int[0] and a missing element as null.
            MissingSections = response.MissingSections;
            ErrorCode = response.ErrorCode;
            return response.IntGetMissingResultSectionsResult;
        }

        public bool IntUploadResultsWithMetaData(string Username, string EncryptedPassword, string UploadId, string DeviceId, string Folder, int WebHostVersion, byte[] data, string MetaData, int chunk, int numchunks, out int ErrorCode)
        {
            IntUploadResultsWithMetaDataResponse response = Invoke<IntUploadResultsWithMetaDataRequest, IntUploadResultsWithMetaDataResponse>(new IntUploadResultsWithMetaDataRequest(Username, EncryptedPassword, UploadId, DeviceId, Folder, WebHostVersion, data, MetaData, chunk, numchunks));
            ErrorCode = response.ErrorCode;
            return response.Result;
        }

        public void ResultsFileDelete(Guid uploadGuid, string DeviceId)
        {
            // The operation has no response class; the reply body is not read.
            Invoke<ResultsFileDeleteRequest, object>(new ResultsFileDeleteRequest(uploadGuid, DeviceId));
        }

        /// <summary>
        /// Sends one request and returns its reply. The operation name, and so the SOAP action, is
        /// the request class's XmlRoot element name. A fault reply is thrown as a FaultException.
        /// </summary>
        private TResponse Invoke<TRequest, TResponse>(TRequest request) where TResponse : class
        {
            // Every request class needs an XmlRootAttribute. Without it root is null and building
            // the action below throws a NullReferenceException.
            XmlRootAttribute root = (XmlRootAttribute)Attribute.GetCustomAttribute(typeof(TRequest), typeof(XmlRootAttribute));

            MemoryStream body = new MemoryStream();
            new XmlSerializer(typeof(TRequest)).Serialize(body, request);
            // Rewound so the reader below starts at the serialized request. MoveToContent then
            // skips the XML declaration, so the message body begins at the request's root element.
            body.Position = 0;

            // A new factory and channel for each call, so calls share no channel state.
            IChannelFactory<IRequestChannel> factory = binding.BuildChannelFactory<IRequestChannel>();
            try
            {
                factory.Open();
                IRequestChannel channel = factory.CreateChannel(address);
                channel.Open();

                // Stays null for ResultsFileDelete, where TResponse is object, and for an empty
                // reply body.
                TResponse result = null;
                // The body reader must stay open until channel.Request has written the message, so
                // the request is sent inside this using.
                using (XmlReader bodyReader = XmlReader.Create(body))
                {
                    bodyReader.MoveToContent();
                    Message reply = channel.Request(Message.CreateMessage(MessageVersion.Soap11, ACTION_NAMESPACE + root.ElementName, bodyReader));

                    if (reply.IsFault)
                    {
                        // int.MaxValue as the buffer limit, so a fault of any size is read in
                        // full.
                        throw new FaultException(MessageFault.CreateFault(reply, int.MaxValue), reply.Headers.Action);
                    }

                    if (typeof(TResponse) != typeof(object) && !reply.IsEmpty)
                    {
                        // GetReaderAtBodyContents starts at the first child of the SOAP body,
                        // which is the response's root element.
                        result = (TResponse)new XmlSerializer(typeof(TResponse)).Deserialize(reply.GetReaderAtBodyContents());
                    }
                }

                // On success the channel is closed before the factory that made it.
                channel.Close();
                factory.Close();
                return result;
            }
            catch
            {
                // Any exception aborts the factory, including the FaultException thrown for a
                // fault reply. Abort drops the channel it created without waiting for a graceful
                // close, and the exception then goes to the caller.
                factory.Abort();
                throw;
            }
        }
    }
}
