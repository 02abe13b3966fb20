// 替身：代替地区医保业务DLL，只含医保壳转发的四个方法，回传方法名与入参
using Newtonsoft.Json.Linq;

namespace DordaVik
{
    /// <summary>
    /// 业务DLL入口（替身）
    /// </summary>
    public class InsuBusiness
    {
        public string GetPatientInfo(string InParam)
        {
            return answer("GetPatientInfo", InParam);
        }

        public string Register(string InParam)
        {
            return answer("Register", InParam);
        }

        public string FeeUpload(string InParam)
        {
            return answer("FeeUpload", InParam);
        }

        public string Settlement(string InParam)
        {
            return answer("Settlement", InParam);
        }

        /// <summary>
        /// 入参不是JSON时抛出异常
        /// </summary>
        private string answer(string method, string InParam)
        {
            JObject json = new JObject();
            json.Add("errorCode", 0);
            json.Add("errorMessage", "");
            json.Add("result", new JObject { { "method", method }, { "input", JToken.Parse(InParam) } });
            return json.ToString();
        }
    }
}
