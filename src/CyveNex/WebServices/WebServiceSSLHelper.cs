using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;


namespace CyveNex.WebServices
{
    public static class WebServiceSSLHelper
    {
        public static SyncServiceClient CreateWebService(string remoteAddress)
        {
            SyncServiceClient result = null;
            try
            {
                //Create a new binding
                var bSSL = false;
                // The scheme check ignores case, and any address starting with "https" gets the
                // certificate binding. A null address is caught and logged, and the method returns
                // null.
                if (remoteAddress.ToLower().StartsWith("https"))
                    bSSL = true;

                result = new SyncServiceClient(CreateBinding(bSSL, remoteAddress), new EndpointAddress(remoteAddress));
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("CreateWebService error:" + ex.ToString());
            }
            return result;
        }

        public static Binding CreateBinding(bool bSSL, String remoteAddress)
        {
            if (bSSL)
            {
                return CreateBindingHttps(remoteAddress);
            }
            else
            {
                return CreateBindingHttp(remoteAddress);
            }
        }


        /// <summary>
        /// The 2000000-byte limits cap a buffered message at about 2 MB. remoteAddress is not used.
        /// </summary>
        public static Binding CreateBindingHttp(string remoteAddress)
        {
 

            // The encoder must come before the transport, because WCF expects the transport to be
            // the last binding element.
            var binding = new CustomBinding();
            binding.Elements.Add(new TextMessageEncodingBindingElement(MessageVersion.Soap11, Encoding.UTF8));

            var httpTransportBindingElement = new HttpTransportBindingElement()
            {
                MaxBufferPoolSize = 2000000,
                MaxBufferSize = 2000000,
                MaxReceivedMessageSize = 2000000,
                TransferMode = TransferMode.Buffered,
            };
            binding.Elements.Add(httpTransportBindingElement);

            return binding;
        }

        /// <summary>
        /// Instantiate a SOAP 1.1 custom binding secured with certificates over HTTPS.
        /// </summary>
        /// <param name="remoteAddress">Address of the remote service.</param>
        /// <returns>Returns the custom binding.</returns>
        public static Binding CreateBindingHttps(string remoteAddress)
        {
            //We are using SSL with self signed certificates and will select our desired certificate when the channel opens
            //One element is to manage the first round of authentication : Client certificates
            CustomBinding serviceBinding = new CustomBinding(

                new BasicHttpBinding()
                {
                    Security =
                    {
                        Mode = BasicHttpSecurityMode.Transport,
                        Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Certificate
                    },
                    Message =
                    {
                        ClientCredentialType = BasicHttpMessageCredentialType.Certificate
                    }
                    },
                    MessageEncoding = WSMessageEncoding.Text,
                    TextEncoding = Encoding.UTF8,
                    MaxBufferPoolSize = 2000000,
                    MaxReceivedMessageSize = 2000000
                }
            );

            //Second element is to select the correct certificate to authenticate from the Http connection end
            CustomBinding endpointCredentialBinding =
            new CustomBinding(
                new BasicHttpBinding()
                {
                    Security =
                    {
                        Mode = BasicHttpSecurityMode.TransportWithMessageCredential,
                        Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Certificate
                    },
                    Message =
                    {
                        ClientCredentialType = BasicHttpMessageCredentialType.Certificate
                    }
                    },
                    MaxReceivedMessageSize = 2000000,
                    MaxBufferPoolSize = 2000000,
                    MessageEncoding = WSMessageEncoding.Text
                }
            );

            //Merge the 2 binding together so we can use the client certificate at transport level (1st element) and the endpoint certificate
            //at WS level (2nd element): the security element goes first, and the transport stays last
            serviceBinding.Elements.Insert(0, endpointCredentialBinding.Elements.Find<SecurityBindingElement>());

            // Sets SOAP 1.1 on the encoder to match the plain HTTP binding. Without it the message
            // versions of the two bindings would not line up.
            serviceBinding.Elements.Find<MessageEncodingBindingElement>().MessageVersion = MessageVersion.Soap11;

            return serviceBinding;
        }
    }
}
