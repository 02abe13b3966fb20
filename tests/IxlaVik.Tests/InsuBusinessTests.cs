/*
 * Checks the forwarding and agent entry points after the interface has been chosen once through
 * the dialog. Every test relies on IrisFixture.Init having loaded GlobalVariables, including the
 * business DLL name. Results are read as the errorCode, errorMessage and result JSON that the
 * calls return. The Download test writes files into the current directory and deletes them itself.
 */
using System;
using System.IO;
using System.Linq;
using MedicalInsurance.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxlaVik.Tests
{
    [Collection("iris")]
    public class InsuBusinessTests
    {
        private readonly InsuBusiness insuBusiness = new InsuBusiness();

        public InsuBusinessTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test, but Init
            // shows the dialog only on its first call.
            IrisFixture.Init();
        }

        [Fact]
        public void InitAnswersTheChosenInterfaceAndLoadsItsSettings()
        {
            // Init returns the cached answer, and this answer should be for the second grid row,
            // ID 12, with that interface's centre URL, area code and DLL name now in
            // GlobalVariables.
            JObject answer = JObject.Parse(IrisFixture.Init());

            Assert.Equal(0, (int)answer["errorCode"]);
            Assert.Equal("12", (string)answer["result"]["ID"]);
            Assert.Equal("H33010200002", (string)answer["result"]["HospitalNO"]);
            Assert.Equal("DordaVik.dll", (string)answer["result"]["DLLName"]);
            Assert.Equal("102", (string)answer["result"]["insuRegionInterfaceDr"]);
            Assert.Equal("http://127.0.0.1:52773/center", GlobalVariables.centerURL);
            Assert.Equal("330100", GlobalVariables.areaCode);
            Assert.Equal("DordaVik.dll", GlobalVariables.businessDllName);
        }

        [Theory]
        [InlineData("GetPatientInfo")]
        [InlineData("Register")]
        [InlineData("FeeUpload")]
        [InlineData("Settlement")]
        public void ForwardsToTheBusinessDll(string method)
        {
            // Calls the method by name through reflection so that one theory covers all four. The
            // DordaVik answer method places the method name and the parsed input under result, so
            // both should come back unchanged.
            string answer = (string)typeof(InsuBusiness).GetMethod(method).Invoke(insuBusiness, new object[] { "{\"patientID\":\"P001\"}" });

            JObject json = JObject.Parse(answer);
            Assert.Equal(method, (string)json["result"]["method"]);
            Assert.Equal("P001", (string)json["result"]["input"]["patientID"]);
        }

        [Fact]
        public void BusinessDllExceptionAnswersErrorMessage()
        {
            // In the DordaVik DLL, JToken.Parse throws on "not json", so this checks that the
            // exception comes back as errorCode -1 with a message instead of escaping.
            JObject answer = JObject.Parse(insuBusiness.Register("not json"));

            Assert.Equal(-1, (int)answer["errorCode"]);
            Assert.False(string.IsNullOrEmpty((string)answer["errorMessage"]));
        }

        [Fact]
        public void AgentFunGetHospital()
        {
            JObject answer = JObject.Parse(insuBusiness.AgentFun("{\"tradeCode\":\"GetHospital\"}"));

            Assert.Equal(2, ((JArray)answer["result"]["data"]).Count);
        }

        [Fact]
        public void AgentFunGetDirectoryMaxVersionNO()
        {
            JObject answer = JObject.Parse(insuBusiness.AgentFun("{\"tradeCode\":\"GetDirectoryMaxVersionNO\",\"input\":{\"interfaceDr\":11,\"directoryType\":1}}"));

            Assert.Equal(2, (int)answer["result"]["VersionNO"]);
        }

        [Fact]
        public void AgentFunGetDirectoryByPagination()
        {
            // With page 2 and a page size of 2, the expected rows are the third and fourth of the
            // five that match code XY.
            JObject answer = JObject.Parse(insuBusiness.AgentFun("{\"tradeCode\":\"GetDirectoryByPagination\",\"input\":{\"currentPage\":2,\"pageSize\":2,"
                + "\"serviceCode\":\"09010059\",\"directoryType\":1,\"directoryCode\":\"XY\",\"directoryName\":\"\",\"directoryDr\":11}}"));

            Assert.Equal(5, (int)answer["result"]["total"]);
            Assert.Equal(new[] { "XY0003", "XY0004" }, ((JArray)answer["result"]["rows"]).Select(row => (string)row["Code"]));
        }

        [Fact]
        public void AgentFunDownload()
        {
            string path = Path.Combine(Environment.CurrentDirectory, "1301_20261201.txt");
            JObject answer = JObject.Parse(insuBusiness.AgentFun("{\"tradeCode\":\"Download\",\"input\":{\"fsDownloadIn\":{\"filename\":\"1301_20261201.txt\"}}}"));
            JObject missing = JObject.Parse(insuBusiness.AgentFun("{\"tradeCode\":\"Download\",\"input\":{\"fsDownloadIn\":{\"filename\":\"none.txt\"}}}"));

            Assert.Equal(0, (int)answer["errorCode"]);
            Assert.Equal("XY0001\t阿莫西林胶囊\t1", File.ReadAllText(path));
            Assert.Equal(-1, (int)missing["errorCode"]);
            File.Delete(path);
            // 下载失败后文件已关闭
            new FileStream("none.txt", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            File.Delete("none.txt");
        }

        [Fact]
        public void AgentFunUnknownTradeCode()
        {
            JObject answer = JObject.Parse(insuBusiness.AgentFun("{\"tradeCode\":\"NoSuchTrade\"}"));

            Assert.Equal(-1, (int)answer["errorCode"]);
            Assert.Contains("NoSuchTrade", (string)answer["errorMessage"]);
        }

        [Fact]
        public void PlatformDirectConnect()
        {
            // The input uses the same {"code","params":[...]} shape that
            // JsonHelper.getIrisServiceInparamBaseJson builds.
            JObject answer = JObject.Parse(insuBusiness.PlatformDirectConnect("{\"code\":\"09010003\",\"params\":[{\"HospitalDr\":2,\"InterfaceID\":\"\"}]}"));

            Assert.Equal(2, ((JArray)answer["result"]["data"]).Count);
        }
    }
}
