/*
 * Posts JSON text to either the insurance platform URL or the HIS service URL held in
 * GlobalVariables and parses the reply as a JObject. A failure in the post or the parse becomes an
 * errorCode -1 object whose message starts with the trade name. The result is then logged with the
 * trade name and input.
 */
using System;
using Newtonsoft.Json.Linq;
using MedicalInsurance.Common;

namespace MedicalInsurance.Helper
{
    /// <summary>
    /// 调用IRIS服务
    /// </summary>
    class InvokeHelper
    {
        /// <summary>
        /// 调用医保平台服务
        /// </summary>
        /// <param name="inParam">入参</param>
        /// <param name="tradeName">交易名称</param>
        public JObject invokeInsuService(string inParam, string tradeName)
        {
            return invokeService(GlobalVariables.insuIrisServiceURL, inParam, tradeName);
        }

        /// <summary>
        /// 调用HIS服务
        /// </summary>
        /// <param name="inParam">入参</param>
        /// <param name="tradeName">交易名称</param>
        public JObject invokeHISService(string inParam, string tradeName)
        {
            return invokeService(GlobalVariables.hisIrisServiceURL, inParam, tradeName);
        }

        private JObject invokeService(string url, string inParam, string tradeName)
        {
            JObject result;
            try
            {
                // A reply that is not valid JSON also lands in the catch block below.
                result = JObject.Parse(new InvokeMethod().Post(url, inParam));
            }
            catch (Exception ex)
            {
                result = JsonHelper.getIrisExceptionJson(-1, tradeName + "异常：", ex.Message);
            }
            GlobalVariables.writeLog(tradeName, inParam, result.ToString());
            return result;
        }
    }
}
