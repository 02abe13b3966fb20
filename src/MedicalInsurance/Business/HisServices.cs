/*
 * Fetches the hospital list from the HIS service by wrapping an empty hospital ID and the
 * logged-on hospital in the base request JSON, sending it through InvokeHelper and returning its
 * reply.
 */
using Newtonsoft.Json.Linq;
using MedicalInsurance.Common;
using MedicalInsurance.Helper;

namespace MedicalInsurance.Business
{
    class HisServices
    {
        /// <summary>
        /// 获取医院
        /// </summary>
        public JObject getHospital()
        {
            dynamic objInput = new JObject();
            objInput.hospID = "";
            objInput.logonHospID = GlobalVariables.hospitalDr;
            JObject js = JsonHelper.getIrisServiceInparamBaseJson("09010039", objInput);

            InvokeHelper invokeHelper = new InvokeHelper();

            return invokeHelper.invokeHISService(js.ToString(), "获取医院列表");
        }
    }
}
