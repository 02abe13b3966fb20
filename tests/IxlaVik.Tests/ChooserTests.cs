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
        public void PlatformNotAnsweringGivesMinus1WithTradeName()
        {
            string url = GlobalVariables.insuIrisServiceURL;
            GlobalVariables.insuIrisServiceURL = "http://127.0.0.1:1/insu";
            try
            {
                JObject answer = new InsuServices().getInterface();

                Assert.Equal(-1, (int)answer["errorCode"]);
                Assert.Contains("获取接口信息", (string)answer["errorMessage"]);
            }
            finally
            {
                GlobalVariables.insuIrisServiceURL = url;
            }
        }
    }
}
