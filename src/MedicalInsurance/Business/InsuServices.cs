/*
 * Wraps requests to the medical insurance platform service. Each method packs its fields into a
 * JObject, usually through JsonHelper.getIrisServiceInparamBaseJson with a service code, sends it
 * with a new InvokeHelper and returns the JSON reply. Hospital and download interface ids are read
 * from GlobalVariables, so those must be set before the directory and interface calls. Every
 * method except getInterface turns exceptions into an error result instead of throwing:
 * getPlatformHospitalDr reports through a return code plus an out string. getspecifiedInterface
 * chains a second request for insurance region data onto the interface lookup.
 */
using System;
using MedicalInsurance.Helper;
using Newtonsoft.Json.Linq;
using MedicalInsurance.Common;

namespace MedicalInsurance.Business
{
    class InsuServices
    {
        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <param name="directoryType">目录类型</param>
        /// <returns></returns>
        public JObject getDirectoryMaxVersionNO(int directoryType)
        {
            try
            {
                dynamic jsonStr = new JObject();

                jsonStr.HospitalDr = GlobalVariables.hospitalDr;
                jsonStr.InterfaceDr = GlobalVariables.interfaceDr_Download;

                // HisType is sent one above the caller's directoryType, so directoryType 0 goes
                // out as 1; the pagination query sends its hisType unshifted.
                jsonStr.HisType = directoryType+1;


                JObject jsonObj = JsonHelper.getIrisServiceInparamBaseJson("09010037", jsonStr);
                InvokeHelper ih = new InvokeHelper();
                JObject result = ih.invokeInsuService(jsonObj.ToString(), "获取当前目录最大版本号");
                return result;


            }
            catch (Exception ex)
            {
                // Any exception comes back as error JSON with code -1 carrying the exception
                // message rather than propagating.
                return JsonHelper.getIrisExceptionJson(-1, "获取版本号异常：", ex.Message);
            }
        }

        /// <summary>
        /// 通过分页的方式查询
        /// </summary>
        /// <param name="currentPage">当前页数</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="serviceCode">服务编码</param>
        /// <param name="directoryType">目录类型</param>
        /// <param name="directoryCode">目录代码</param>
        /// <param name="directoryName">目录名称</param>
        /// <param name="directoryDr">接口内码</param>
        /// <returns></returns>
        public JObject getDirectoryByPagination(int currentPage, int pageSize, string serviceCode, int directoryType, string directoryCode, string directoryName, int directoryDr)
        {
            try
            {
                InvokeHelper ih = new InvokeHelper();
                dynamic inparam = new JObject();
                // Unlike the other calls, the service code goes straight into the request's code
                // field instead of through getIrisServiceInparamBaseJson.
                inparam.code = serviceCode;

                dynamic parmArray = new JObject();
                JArray searchArray = new JArray();

                parmArray.HospitalDr = GlobalVariables.hospitalDr;
                // The interface id is the caller's directoryDr, not the global download interface
                // used by getDirectoryMaxVersionNO.
                parmArray.InterfaceDr = directoryDr;

                parmArray.Code = directoryCode;
                parmArray.Name = directoryName;

                searchArray.Add(parmArray);
                inparam.Add("params", JArray.FromObject(searchArray));

                //通过分页查询医保目录信息     

                JArray pageparms = new JArray();
                
                // A fresh object is needed so the paging fields are not written onto the
                // search-criteria object already placed in searchArray.
                parmArray = new JObject();

                parmArray.pageSize = pageSize;
                parmArray.currentPage = currentPage;

                parmArray.sortColumn = "";
                parmArray.sortOrder = "";

                // Page values pass through unchanged, for example currentPage 2 with pageSize 50,
                // and sorting is left blank.
                parmArray.hisType = directoryType;
                pageparms.Add(parmArray);

                inparam.Add("pagination", JArray.FromObject(pageparms));

                JObject result = ih.invokeInsuService(inparam.ToString(), "通过分页的方式查询医保目录");
                return result;

            }
            catch (Exception ex)
            {
                return JsonHelper.getIrisExceptionJson(-1, "通过分页的方式查询医保目录异常", ex.Message);
            }


        }

        public int getPlatformHospitalDr(string hospID, out string hospDr)
        {
            // Doubling single quotes keeps an apostrophe in hospID from ending the SQL literal,
            // and a null id is matched as an empty string.
            string str = "SELECT * FROM CB_HOSPITAL WHERE HisHospital_Dr = '" + (hospID ?? "").Replace("'", "''") + "'";
            JObject inParam = new JObject();
            JObject jsonObjIn = new JObject();

            string errorMessage = "";
            // hospDr carries the platform hospital id on success and a readable error message on
            // every -1 path, so callers must check the return code before using it.
            hospDr = "";
            try
            {
                InvokeHelper ivh = new InvokeHelper();
                inParam.Add("sqlStr", str);
                jsonObjIn = JsonHelper.getIrisServiceInparamBaseJson("01030001", inParam);                   //组织业务平台接口需要的inparam
                JObject jsonObjOut = ivh.invokeInsuService(jsonObjIn.ToString(), "获取平台医院信息");

                if (JsonHelper.parseBusinessJson(jsonObjOut, out errorMessage) != 0)
                {
                    // On a business failure the platform's own errorMessage becomes the out text.
                    hospDr = jsonObjOut["errorMessage"].ToString();
                    return -1;     //处理失败
                }
                else
                {
                    // The lookup must match exactly one row: zero rows and more than one row both
                    // fail, each with its own message, and a non-numeric total makes Int32.Parse
                    // throw into the catch below.
                    if(Int32.Parse(jsonObjOut["result"]["total"].ToString()) == 0)
                    {
                        hospDr = "平台未返回数据，请检查医保平台是否维护了医院信息！若维护了则检查是否跟HIS平台做了对照处理！";
                        return -1;     //处理失败
                    }
                    if (Int32.Parse(jsonObjOut["result"]["total"].ToString()) == 1)
                    {
                        JArray jarray = JArray.FromObject(jsonObjOut["result"]["rows"]);

                        hospDr = jarray[0]["hospitalID"].ToString();
                        return 0;
                    }
                    hospDr = "平台返回多条数据，请检查医院信息！";
                    return -1;     //处理失败
                }
            }
            catch (Exception e)
            {
                hospDr = "获取接口信息异常！" + e.Message;
                return -1;     //处理失败
            }
        }

        /// <summary>
        /// 获取接口信息
        /// </summary>
        /// <returns></returns>
        public JObject getInterface()
        {
            dynamic interfaceInfo = new JObject();
            interfaceInfo.HospitalDr = GlobalVariables.hospitalDr;           //医院内码
            // Uses the same service code as getspecifiedInterface, but with the global hospital id
            // and an empty InterfaceID; there is no try/catch here, so exceptions from building or
            // invoking the request reach the caller.
            interfaceInfo.InterfaceID = "";                                 //接口内码



            JObject clientJson = JsonHelper.getIrisServiceInparamBaseJson("09010003", interfaceInfo);
            InvokeHelper ih = new InvokeHelper();
            JObject result = ih.invokeInsuService(clientJson.ToString(), "获取接口信息");
            return result;
        }
        /// <summary>
        /// 获取指定接口信息
        /// </summary>
        /// <param name="HospDr">医院内码</param>
        /// <param name="InterfaceDr">接口内码</param>
        /// <returns></returns>
        public JObject getspecifiedInterface(int HospDr, int InterfaceDr)
        {
            JObject jsonValue = new JObject();
            JObject jsonInterface = new JObject();


            string errorMessage = "";
            try
            {
                InvokeHelper invokeHelper = new InvokeHelper();


                dynamic jsonStr = new JObject();

                jsonStr.HospitalDr = HospDr;
                jsonStr.InterfaceID = InterfaceDr;

                JObject jsonIn = JsonHelper.getIrisServiceInparamBaseJson("09010003", jsonStr);
                jsonInterface = invokeHelper.invokeInsuService(jsonIn.ToString(), "获取指定接口信息");




                // A failed lookup returns the platform reply unchanged, keeping its error fields.
                if (JsonHelper.parseBusinessJson(jsonInterface, out errorMessage) != 0)
                {
                    return jsonInterface;     //处理失败
                }

                JArray jmbs = JArray.FromObject(jsonInterface["result"]["data"]);
                // Only the first element of result.data is used; an empty array makes the indexer
                // throw, which ends in the -100 exception JSON.
                JToken jsonToken = jmbs[0];
                if (jsonToken == null)
                {
                    jsonValue = JsonHelper.getIrisExceptionJson(-100, "获取接口信息失败！", "返回值为空");
                }
                //如果是有错误的时候，直接返回错误的字符串，否则取API返回的直接ID作为结果值
                if (jsonToken.Type == JTokenType.String)
                {
                    jsonValue = JsonHelper.getIrisExceptionJson(-100, "获取接口信息失败！返回值为字符串", jsonToken.ToString());
                }
                else
                {
                    JObject interfaceInfo = JObject.FromObject(jsonToken);


                    // Second request: the interface's ID and InsuRegionDr fields ask service
                    // 09010075 for the insurance region data.
                    dynamic jsonInterfaceInfo = new JObject();
                    jsonInterfaceInfo.interfaceDr = JsonHelper.getJsonValue(interfaceInfo, "ID");
                    jsonInterfaceInfo.insuRegionDr = JsonHelper.getJsonValue(interfaceInfo, "InsuRegionDr");

                    JObject jsonInterfaceInfoJsonIn = JsonHelper.getIrisServiceInparamBaseJson("09010075", jsonInterfaceInfo);
                    JObject jsonInterfaceSanfangObj = invokeHelper.invokeInsuService(jsonInterfaceInfoJsonIn.ToString(), "获取医保区域信息");
                    string insuRegInterfaceDr = "";
                    string errorMsg = "";
                    // A failed region lookup does not fail the whole call; insuRegionInterfaceDr
                    // is simply left empty.
                    if (JsonHelper.parseBusinessJson(jsonInterfaceSanfangObj, out errorMsg) != 0)
                    {
                        insuRegInterfaceDr = "";
                    }
                    else
                    {
                        insuRegInterfaceDr = JsonHelper.getJsonValue(jsonInterfaceSanfangObj, "result.InsuRegionInterfaceDr");
                    }


                    interfaceInfo.Add("insuRegionInterfaceDr", insuRegInterfaceDr);                //医保区域接口id

                    // The enriched interface object is wrapped in an envelope with errorCode 0, an
                    // empty errorMessage and the data under result.
                    jsonValue.Add("errorCode", 0);
                    jsonValue.Add("errorMessage", "");
                    jsonValue.Add("result", interfaceInfo);
                }


                return jsonValue;     //处理成功
            }
            catch (Exception e)
            {
                jsonValue = JsonHelper.getIrisExceptionJson(-100, "获取接口信息异常！", e.Message);
                return jsonValue;
            }
        }

    }
}
