/*
 * Checks the interface-choice dialog and the platform lookups against the service that IrisFixture
 * starts for the iris collection. The cancel test drives the modal dialog through
 * IrisFixture.WithDialog. The last test points the shared GlobalVariables.insuIrisServiceURL at
 * addresses that never answer, then restores it in finally so later tests still reach the service.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using MedicalInsurance.Business;
using MedicalInsurance.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxlaVik.Tests
{
    [Collection("iris")]
    public class ChooserTests
    {
        [Fact]
        public void CancelAnswersMinus100()
        {
            JObject answer = IrisFixture.WithDialog(() => new ShellBusiness().showInterfaceChooseForm("2"),
                form => ((Button)form.Controls["btnCancel"]).PerformClick());

            Assert.Equal(-100, (int)answer["errorCode"]);
        }

        /// <summary>
        /// Each row gives a hospital ID, the expected return code, and the text hospDr must start
        /// with: no data, one match, or several matches.
        /// </summary>
        [Theory]
        [InlineData("9", -1, "平台未返回数据")]
        [InlineData("2", 0, "2")]
        [InlineData("3", -1, "平台返回多条数据")]
        public void PlatformHospitalDrBranches(string hospID, int code, string hospDrText)
        {
            string hospDr;
            Assert.Equal(code, new InsuServices().getPlatformHospitalDr(hospID, out hospDr));
            Assert.StartsWith(hospDrText, hospDr);
        }

        [Fact]
        public void SpecifiedInterfaceThePlatformLacksIsAnError()
        {
            JObject answer = new InsuServices().getspecifiedInterface(2, 99);

            Assert.NotEqual(0, (int)answer["errorCode"]);
        }

        [Fact]
        public void PlatformNotAnsweringGivesMinus1WithTradeNameAndCause()
        {
            string url = GlobalVariables.insuIrisServiceURL;
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint
            // below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // 读完请求后不应答就断开
            listener.BeginAcceptTcpClient(ar =>
            {
                using (TcpClient client = listener.EndAcceptTcpClient(ar))
                {
                    byte[] buffer = new byte[4096];
                    string request = "";
                    int read = 1;
                    // Keeps reading until the headers have ended and the body ends with a closing
                    // brace, or until Read returns 0 because the peer closed; the using block then
                    // drops the connection without replying.
                    while (read > 0 && !(request.Contains("\r\n\r\n") && request.EndsWith("}")))
                    {
                        read = client.GetStream().Read(buffer, 0, buffer.Length);
                        request += Encoding.UTF8.GetString(buffer, 0, read);
                    }
                }
            }, null);
            try
            {
                // The first address is expected to have nothing listening, and the second accepts
                // and reads the request but never answers.
                foreach (string deadURL in new[] { "http://127.0.0.1:1/insu", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/insu" })
                {
                    GlobalVariables.insuIrisServiceURL = deadURL;
                    JObject answer = new InsuServices().getInterface();

                    Assert.Equal(-1, (int)answer["errorCode"]);
                    Assert.Contains("获取接口信息", (string)answer["errorMessage"]);
                    // The message must name the trade and carry the real cause, not a
                    // null-reference text.
                    Assert.DoesNotContain("Object reference not set", (string)answer["errorMessage"]);
                }
            }
            finally
            {
                listener.Stop();
                GlobalVariables.insuIrisServiceURL = url;
            }
        }
    }
}
