/*
 * Runs a SyncServer on a free port with one support reference and talks to its support endpoint
 * through the WCF client over BasicHttpBinding. It checks that an unknown reference is refused. A
 * 30-byte file goes up as three 10-byte parts in the order 2, 1, 3, and GetMissingParts reports
 * which 1-based parts are still due after each upload. The last part gives Success, the server
 * holds the whole file, and the reference then counts as used.
 */
using System.IO;
using System.Linq;
using System.ServiceModel;
using SupportUploadShared;
using Xunit;

namespace SymeMex.Tests
{
    public class SupportUploadTests
    {
        [Fact]
        public void ReferenceIsCheckedAndAFileSentInThreePartsArrivesWhole()
        {
            string data = Path.Combine(TestEnvironment.Init(), "server");
            var server = new SyncServer.SyncServer(data, SyncServer.SyncServer.FreePort());
            SyncServer.SyncServer.AddSupportRef(data, "REF42");
            server.Start();
            // The finally block stops the server even when an assert fails.
            try
            {
                var client = new SupportUploadClient(new BasicHttpBinding(), new EndpointAddress(server.SupportUrl));
                ServerErrorCode error;
                int[] missing;
                byte[] file = Enumerable.Range(0, 30).Select(i => (byte)i).ToArray();
                // Parts are bytes 0–9, 10–19 and 20–29, so the reassembled file must equal the
                // array exactly.
                byte[][] parts = { file.Take(10).ToArray(), file.Skip(10).Take(10).ToArray(), file.Skip(20).ToArray() };

                Assert.False(client.IsRefNoValid("NOPE", out error));
                Assert.Equal(ServerErrorCode.RefNoInvalid, error);
                Assert.True(client.IsRefNoValid("REF42", out error));
                Assert.Equal(ServerErrorCode.RefNoValid, error);

                // Before any upload, all three parts are reported missing.
                Assert.True(client.GetMissingParts("REF42", file.Length, 3, out missing, out error));
                Assert.Equal(new[] { 1, 2, 3 }, missing);
                // Sending part 2 first shows that parts can arrive out of order; a part that
                // leaves others missing returns PartialSuccess.
                Assert.Equal(ServerErrorCode.PartialSuccess, client.DoUpload("REF42", parts[1], 2, 3));
                client.GetMissingParts("REF42", file.Length, 3, out missing, out error);
                Assert.Equal(new[] { 1, 3 }, missing);
                Assert.Equal(ServerErrorCode.PartialSuccess, client.DoUpload("REF42", parts[0], 1, 3));
                client.GetMissingParts("REF42", file.Length, 3, out missing, out error);
                Assert.Equal(new[] { 3 }, missing);
                // The third part completes the set, so the call reports Success, not
                // PartialSuccess.
                Assert.Equal(ServerErrorCode.Success, client.DoUpload("REF42", parts[2], 3, 3));

                Assert.Equal(file, File.ReadAllBytes(Path.Combine(data, "support", "REF42.zip")));
                // After a finished upload the same reference is refused as already used.
                Assert.False(client.IsRefNoValid("REF42", out error));
                Assert.Equal(ServerErrorCode.RefNoUsed, error);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
