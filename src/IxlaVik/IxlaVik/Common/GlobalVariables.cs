/*
 * Holds the program's shared settings and session values in public static fields, builds the JSON
 * request envelope sent with each transaction, and appends trade logs to a daily file. Init fills
 * the fields from two places: the HIS and INTERFACEINFO sections of INSUConfigure.ini, found in
 * the executing assembly's folder, and a JSON string from the caller. SetJsonParam only reads
 * these fields, so Init and any outside assignments, such as signno or patientMedInsuAreaCode,
 * must happen first, or the envelope carries empty strings. Every caller shares the same static
 * state, and nothing here uses locks.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MedicalInsurance.Common
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public static class GlobalVariables
    {
        /// <summary>
        /// 当前应用程序路径
        /// </summary>
        public static string currentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// 医院编码
        /// </summary>
        public static string hospitalID = "";

        /// <summary>
        /// 医院名称
        /// </summary>
        public static string hospitalName = "";

        /// <summary>
        /// 医院Dr(对应医保接口配置表)
        /// </summary>
        public static int hospitalDr = 0;

        /// <summary>
        /// 接口配置Dr
        /// </summary>
        public static int interfaceDr = 0;

        /// <summary>
        /// 接口ID（唯一）
        /// </summary>
        public static string InterfaceID = "";

        /// <summary>
        /// DLL所属类
        /// </summary>
        public static string businessDllClassName = "";

        /// <summary>
        /// DLL全称
        /// </summary>
        public static string businessDllName = "";

        /// <summary>
        /// DLL所属namespace
        /// </summary>
        public static string businessDllNameSpace = "";

        /// <summary>
        /// 签到流水号
        /// </summary>
        public static string signno = "";

        /// <summary>
        /// 省医保中心中心地址
        /// </summary>
        public static string centerURL = "";

        /// <summary>
        /// 医疗目录库地址
        /// </summary>
        public static string ecURL = "";

        /// <summary>
        /// 医疗机构编号
        /// </summary>
        public static string hospitalNO = "";

        /// <summary>
        /// 医保区划
        /// </summary>
        public static string areaCode = "";

        /// <summary>
        /// 患者医保区划
        /// </summary>
        public static string patientMedInsuAreaCode = "";

        /// <summary>
        /// 接收方系统编号
        /// </summary>
        public static string recivedSystemCode = "";

        /// <summary>
        /// 认证机构标识及验证信息
        /// </summary>
        public static string certificationAuthorityInfo = "";

        /// <summary>
        /// 签名方式
        /// </summary>
        public static string signatureType = "";

        /// <summary>
        /// 接口版本信息
        /// </summary>
        public static string interfaceVersion = "";

        /// <summary>
        /// 设备数字身份安全码
        /// </summary>
        public static string deviceSafetyInfo = "";

        /// <summary>
        /// 医保中心WebService的IP地址
        /// </summary>
        public static string insuIrisServiceIP = "";

        /// <summary>
        /// 医保中心WebService的URL地址
        /// </summary>
        public static string insuIrisServiceURL = "";

        /// <summary>
        /// 医保中心WebWervice鉴权
        /// </summary>
        public static string insuIrisServiceAuthorization = "";

        /// <summary>
        /// 医保中心WebService的IP地址
        /// </summary>
        public static string hisIrisServiceIP = "";

        /// <summary>
        /// 医保中心WebService的URL地址
        /// </summary>
        public static string hisIrisServiceURL = "";

        /// <summary>
        /// 医保中心WebWervice鉴权
        /// </summary>
        public static string hisIrisServiceAuthorization = "";

        /// <summary>
        /// 经办人类别
        /// </summary>
        public static string operatoType = "";

        /// <summary>
        /// 经办人编码
        /// </summary>
        public static string operatorNO = "";

        /// <summary>
        /// 经办人名称
        /// </summary>
        public static string operatorName = "";

        /// <summary>
        /// 参保机构医保区划
        /// </summary>
        public static string insuplc_admdvs = "";

        ///// <summary>
        ///// 就诊凭证类型
        ///// </summary>
        public static string mdtrt_cert_type = "";

        ///// <summary>
        ///// 就诊凭证类型编号
        ///// </summary>
        public static string mdtrt_cert_no = "";

        ///// <summary>
        ///// 人员凭证类型
        ///// </summary>
        public static string psn_cert_type = "";

        ///// <summary>
        ///// 人员证件编号
        ///// </summary>
        public static string certno = "";

        ///// <summary>
        ///// 人员姓名
        ///// </summary>
        public static string psn_name = "";

        ///// <summary>
        ///// 卡识别码
        ///// </summary>
        public static string card_sn = "";

        ///// <summary>
        ///// 人员编号
        ///// </summary>
        public static string psn_no = "";

        ///// <summary>
        ///// 电子凭证令牌
        ///// </summary>
        public static string card_token = "";

        public static int interfaceDr_Download = 0;

        /// <summary>
        /// 初始化配置信息
        /// </summary>
        public static void Init(string interfaceInfo)
        {

            // The path is built from the assembly's folder, not the working directory, and is
            // joined with a backslash, which assumes Windows paths.
            IniFile iniFile = new IniFile(GlobalVariables.currentDirectory + @"\INSUConfigure.ini");
            // These three HIS reads are the same ones getHisIrisConfig makes, so after Init that
            // method only re-reads the file.
            hisIrisServiceIP = iniFile.ReadValue("HIS", "ip");
            hisIrisServiceURL = iniFile.ReadValue("HIS", "url");
            hisIrisServiceAuthorization = iniFile.ReadValue("HIS", "authorization");

            // getDLLInfo later overwrites businessDllNameSpace with a fixed value, so the
            // namespace comes from whichever of the two ran last.
            businessDllName = iniFile.ReadValue("INTERFACEINFO", "businessDllName");
            businessDllNameSpace = iniFile.ReadValue("INTERFACEINFO", "businessDllNameSpace");
            // Malformed JSON throws here, after the ini values above are already stored, while the
            // JSON-backed fields keep their earlier values.
            JObject obj = JObject.Parse(interfaceInfo);
            // A (string) cast on a key that is missing from the JSON gives null rather than
            // throwing.
            hospitalNO = (string)obj["HospitalNO"];
            // The (int) casts here and for "ID" throw if the key is missing or holds a non-number,
            // and the fields after the failing line are then left unassigned.
            hospitalDr = (int)obj["HospitalDr"];
            hospitalName = (string)obj["HospitalName"];
            centerURL = (string)obj["CenterURL"];
            operatoType = (string)obj["operatoType"];
            operatorNO = (string)obj["operatorNO"];
            operatorName = (string)obj["operatorName"];
            // The JSON key hospitalMedInsuAreaCode is stored as areaCode, which SetJsonParam sends
            // as mdtrtarea_admvs.
            areaCode = (string)obj["hospitalMedInsuAreaCode"];
            InterfaceID = (string)obj["InterfaceID"];
            interfaceDr = (int)obj["ID"];

        }

        /// <summary>
        /// 获取his接口配置连接
        /// </summary>
        public static void getHisIrisConfig()
        {
            // Reads only the HIS section, so it can refresh those three values without the JSON
            // that Init needs.
            IniFile iniFile = new IniFile(GlobalVariables.currentDirectory + @"\INSUConfigure.ini");
            hisIrisServiceIP = iniFile.ReadValue("HIS", "ip");
            hisIrisServiceURL = iniFile.ReadValue("HIS", "url");
            hisIrisServiceAuthorization = iniFile.ReadValue("HIS", "authorization");
        }

        /// <summary>
        /// 获取医保iris的配置信息
        /// </summary>
        public static void getInsuIrisConfig()
        {
            // Init never reads the INSU section, so the insuIris fields stay empty until this
            // method is called.
            IniFile iniFile = new IniFile(GlobalVariables.currentDirectory + @"\INSUConfigure.ini");
            insuIrisServiceIP = iniFile.ReadValue("INSU", "ip");
            insuIrisServiceURL = iniFile.ReadValue("INSU", "url");
            insuIrisServiceAuthorization = iniFile.ReadValue("INSU", "authorization");
        }

        /// <summary>
        /// 获取DLL信息
        /// </summary>
        public static void getDLLInfo()
        {
            // Both values are fixed here and replace whatever Init read from the ini file.
            businessDllNameSpace = "DordaVik";
            businessDllClassName = "InsuBusiness";
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="content"></param>
        public static void writeLog(string content)
        {
            // The log folder sits under the assembly's folder, and the file name uses the local
            // date, so each calendar day gets its own file ending in _Shell.Log.
            string SaveFileDir = GlobalVariables.currentDirectory + "\\Log";
            string SaveFileName = System.DateTime.Now.ToString("yyyy-MM-dd") + "_Shell.Log";

            if (!Directory.Exists(SaveFileDir))
            {
                Directory.CreateDirectory(SaveFileDir);
            }

            if (!File.Exists(SaveFileDir + @"\" + SaveFileName))
            {
                FileStream DFS = File.Create(SaveFileDir + @"\" + SaveFileName);
                DFS.Close();
            }

            // FileMode.Append places writes at the end of the file. Without an explicit share
            // argument the stream allows other processes to read only, so a second writer opening
            // the same file at that moment gets an IOException.
            FileStream FS = new FileStream(SaveFileDir + @"\" + SaveFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);
            StreamWriter SW = new StreamWriter(FS);
            // The header carries a timestamp down to ten-thousandths of a second, and WriteLine
            // puts the content on the line after it.
            string str = "**********" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ffff") + "***********" + "\r\n";
            SW.WriteLine(str + content);
            // Closing the StreamWriter flushes the buffered text and also closes FS, so the
            // FS.Close call that follows has nothing left to do.
            SW.Close();
            FS.Close();
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="tradeName"></param>
        /// <param name="inParam"></param>
        /// <param name="outParam"></param>
        public static void writeLog(string tradeName, string inParam, string outParam)
        {
            string SaveFileDir = GlobalVariables.currentDirectory + "\\Log";
            string SaveFileName = System.DateTime.Now.ToString("yyyy-MM-dd") + "_Shell.Log";
            // The time in the "交易开始" banner is taken when this method runs, not when the trade was
            // sent.
            string beginTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ffff");
            if (!Directory.Exists(SaveFileDir))
            {
                Directory.CreateDirectory(SaveFileDir);
            }

            if (!File.Exists(SaveFileDir + @"\" + SaveFileName))
            {
                FileStream DFS = File.Create(SaveFileDir + @"\" + SaveFileName);
                DFS.Close();
            }

            FileStream FS = new FileStream(SaveFileDir + @"\" + SaveFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);
            StreamWriter SW = new StreamWriter(FS);
            // Each of the four lines ends in \r\n, and WriteLine adds one more, which leaves a
            // blank line between entries.
            string str = "****************************交易开始(" + beginTime + ")****************************" + "\r\n";
            str += "交易名称：" + tradeName + "\r\n";
            str += "交易入参：" + inParam + "\r\n";
            str += "交易出参：" + outParam + "\r\n";
            SW.WriteLine(str);
            SW.Close();
            FS.Close();
        }

        /// <summary>
        /// 组装请求参数
        /// </summary>
        /// <param name="infno">交易码</param>
        /// <param name="input">映射节点</param>
        /// <returns></returns>
        public static string SetJsonParam(string infno, string input)
        {
            // Through dynamic, each assignment below adds a JSON property, and the properties come
            // out in the order they are assigned.
            dynamic json = new JObject();
            json.infno = infno;
            // The msgid is hospitalNO followed by an 18-digit local timestamp: 4 digits of year, 2
            // each for month, day, hour, minute and second, then 4 fractional digits. Two calls
            // within the same ten-thousandth of a second produce the same msgid.
            json.msgid = hospitalNO + DateTime.Now.ToString("yyyyMMddHHmmssffff");
            json.mdtrtarea_admvs = areaCode;//就诊医保区
            json.insuplc_admdvs = patientMedInsuAreaCode;//参保医保区
            json.recer_sys_code = recivedSystemCode;//接收方系统编号
            // dev_no is taken from a fresh Common instance's GetMAC on every call.
            json.dev_no = new Common().GetMAC();//设备编码
            json.dev_safe_info = deviceSafetyInfo;//设备数字身份安全码DSIS
            json.cainfo = certificationAuthorityInfo;//认证机构标识及验证信息
            json.signtype =signatureType;//签名方式
            json.infver = interfaceVersion;//接口版本号
            json.opter_type = operatoType; //经办人类别(1-经办人,9-其他)
            json.opter = operatorNO;
            json.opter_name = operatorName;
            // inf_time reads the clock again at seconds precision, so it can fall in a different
            // second than the one inside msgid.
            json.inf_time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            json.fixmedins_code = hospitalNO;
            json.fixmedins_name = hospitalName;
            // Nothing in this class assigns signno, so it stays empty unless a caller sets it
            // after sign-in.
            json.sign_no = signno;
            // The input must be JSON object text. Array text deserializes to a JArray and fails
            // this cast, and non-JSON text throws while parsing.
            JObject objinput = (JObject)JsonConvert.DeserializeObject(input);
            // The request body becomes the "input" property, placed after all the header fields.
            json.Add("input", JObject.FromObject(objinput));
            // JObject.ToString writes indented JSON.
            return json.ToString();
        }

        /// <summary>
        /// 设置传出的JSON串
        /// </summary>
        /// <param name="errorCode">返回代码</param>
        /// <param name="errorMessage">返回描述</param>
        /// <param name="result">映射节点</param>
        /// <returns></returns>
        public static string SetReturnStr(int errorCode, string errorMessage, JObject result)
        {
            // The reply always has the same three properties, errorCode, errorMessage and result,
            // with the result object nested under "result".
            dynamic json = new JObject();
            json.errorCode = errorCode;
            json.errorMessage = errorMessage;
            json.result = result;
            return json.ToString();
        }

    }
}
