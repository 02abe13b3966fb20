using Newtonsoft.Json.Linq;

namespace MedicalInsurance.Helper
{
    /// <summary>
    /// JSON帮助类
    /// </summary>
    static class JsonHelper
    {
        /// <summary>
        /// 组织IRIS服务入参 {"code":code,"params":[param]}
        /// </summary>
        /// <param name="code">服务编码</param>
        /// <param name="param">入参</param>
        public static JObject getIrisServiceInparamBaseJson(string code, JObject param)
        {
            dynamic json = new JObject();
            json.code = code;
            json.Add("params", new JArray(param));
            return json;
        }

        /// <summary>
        /// 组织异常返回 {"errorCode":errorCode,"errorMessage":errorMessage + detail}
        /// </summary>
        /// <param name="errorCode">错误代码</param>
        /// <param name="errorMessage">错误描述</param>
        /// <param name="detail">异常信息</param>
        public static JObject getIrisExceptionJson(int errorCode, string errorMessage, string detail)
        {
            dynamic json = new JObject();
            json.errorCode = errorCode;
            json.errorMessage = errorMessage + detail;
            return json;
        }

        /// <summary>
        /// 解析业务返回，返回errorCode
        /// </summary>
        /// <param name="json">业务返回</param>
        /// <param name="errorMessage">错误描述</param>
        public static int parseBusinessJson(JObject json, out string errorMessage)
        {
            errorMessage = getJsonValue(json, "errorMessage");
            return (int)json["errorCode"];
        }

        /// <summary>
        /// 按路径（如 "result.data"）取值，不存在时返回空串
        /// </summary>
        /// <param name="json">JSON对象</param>
        /// <param name="path">路径</param>
        public static string getJsonValue(JObject json, string path)
        {
            JToken token = json.SelectToken(path);
            return token == null ? "" : token.ToString();
        }
    }
}
