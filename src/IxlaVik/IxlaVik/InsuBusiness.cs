/*
 * Entry class the HIS calls. Init reads platform settings, asks for an interface choice and, when
 * that choice succeeds, loads DLL information and the chosen configuration into GlobalVariables.
 * GetPatientInfo, Register, FeeUpload and Settlement forward their input by reflection to the
 * same-named method of a business DLL. That DLL's file, namespace and class come from
 * GlobalVariables. AgentFun dispatches on tradeCode to HIS, platform or download calls, and
 * PlatformDirectConnect posts the input straight to the platform. Every method returns JSON text,
 * and Init and AgentFun turn exceptions into errorCode -1 objects.
 */
using System;
using System.IO;
using MedicalInsurance.Business;
using MedicalInsurance.Common;
using MedicalInsurance.Helper;
using Newtonsoft.Json.Linq;

namespace IxlaVik
{
    /// <summary>
    /// 医保壳入口，HIS调用此类
    /// </summary>
    public class InsuBusiness : IInsuBusiness
    {
        /// <summary>
        /// 初始化接口：选择医院的医保接口并加载配置
        /// </summary>
        /// <param name="InParam">HIS医院ID</param>
        public string Init(string InParam)
        {
            try
            {
                GlobalVariables.getInsuIrisConfig();
                JObject joChoose = new ShellBusiness().showInterfaceChooseForm(InParam);
                string errorMessage;
                // On a nonzero errorCode, the choice is returned unchanged and no configuration is
                // loaded.
                if (JsonHelper.parseBusinessJson(joChoose, out errorMessage) != 0)
                {
                    return joChoose.ToString();
                }
                GlobalVariables.getDLLInfo();
                // Only the result part of the choice is passed on, as JSON text.
                GlobalVariables.Init(joChoose["result"].ToString());
                return joChoose.ToString();
            }
            catch (Exception ex)
            {
                return JsonHelper.getIrisExceptionJson(-1, "初始化异常：", ex.Message).ToString();
            }
        }

        /// <summary>
        /// 获取患者信息
        /// </summary>
        public string GetPatientInfo(string InParam)
        {
            return invokeBusinessDll("GetPatientInfo", InParam);
        }

        /// <summary>
        /// 就诊登记
        /// </summary>
        public string Register(string InParam)
        {
            return invokeBusinessDll("Register", InParam);
        }

        /// <summary>
        /// 费用明细上传
        /// </summary>
        public string FeeUpload(string InParam)
        {
            return invokeBusinessDll("FeeUpload", InParam);
        }

        /// <summary>
        /// 患者结算信息
        /// </summary>
        public string Settlement(string InParam)
        {
            return invokeBusinessDll("Settlement", InParam);
        }

        /// <summary>
        /// 统一入口 {"tradeCode":..,"input":{..}}
        /// </summary>
        public string AgentFun(string InParam)
        {
            try
            {
                JObject joInParam = JObject.Parse(InParam);
                string tradeCode = JsonHelper.getJsonValue(joInParam, "tradeCode");
                // A non-object input fails this cast before dispatch for every trade code. A
                // missing input fails only in the cases that read from it, and both failures end
                // in the catch below.
                JObject joInput = (JObject)joInParam["input"];
                switch (tradeCode)
                {
                    case "GetHospital":
                        return new HisServices().getHospital().ToString();
                    case "GetDirectoryMaxVersionNO":
                        // The download interface Dr is set globally before the version lookup
                        // runs.
                        GlobalVariables.interfaceDr_Download = (int)joInput["interfaceDr"];
                        return new InsuServices().getDirectoryMaxVersionNO((int)joInput["directoryType"]).ToString();
                    case "GetDirectoryByPagination":
                        return new InsuServices().getDirectoryByPagination((int)joInput["currentPage"], (int)joInput["pageSize"], (string)joInput["serviceCode"],
                            (int)joInput["directoryType"], (string)joInput["directoryCode"], (string)joInput["directoryName"], (int)joInput["directoryDr"]).ToString();
                    case "Download":
                        // Calls InvokeMethod.Download with trade 9102 wrapped by SetJsonParam. The
                        // input is echoed back either way, with code 0 on success or -1 with a
                        // message on failure.
                        if (new InvokeMethod().Download(GlobalVariables.centerURL, GlobalVariables.SetJsonParam("9102", joInput.ToString())))
                        {
                            return GlobalVariables.SetReturnStr(0, "", joInput);
                        }
                        return GlobalVariables.SetReturnStr(-1, "文件下载失败", joInput);
                    default:
                        // An unknown or missing tradeCode, which is read as "", ends here with the
                        // code appended to the message.
                        return JsonHelper.getIrisExceptionJson(-1, "统一入口不支持的交易：", tradeCode).ToString();
                }
            }
            catch (Exception ex)
            {
                return JsonHelper.getIrisExceptionJson(-1, "统一入口异常：", ex.Message).ToString();
            }
        }

        /// <summary>
        /// 个性化业务平台直连
        /// </summary>
        public string PlatformDirectConnect(string InParam)
        {
            // The input goes to the platform unchanged; the trade name only labels the log entry
            // and any error message.
            return new InvokeHelper().invokeInsuService(InParam, "个性化业务平台直连").ToString();
        }

        /// <summary>
        /// 调用业务DLL的同名方法
        /// </summary>
        private string invokeBusinessDll(string methodName, string InParam)
        {
            // The DLL path, type and method are resolved at call time with a single string
            // argument, and the result's ToString is returned to the HIS.
            return DllInvoke.ManagedInvoke(Path.Combine(GlobalVariables.currentDirectory, GlobalVariables.businessDllName), GlobalVariables.businessDllNameSpace,
                GlobalVariables.businessDllClassName, methodName, new object[] { InParam }).ToString();
        }
    }
}
