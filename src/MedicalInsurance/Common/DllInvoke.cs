/*
 * Loads an assembly from a file path, creates an instance of a named class and calls a named
 * public method on it by reflection, passing at most one string argument. A failure during the
 * call becomes a JObject with errorCode -1. A failure while loading or looking up the type becomes
 * the JSON from JsonHelper.getIrisExceptionJson.
 */
using System;
using System.Reflection;
using MedicalInsurance.Helper;

namespace MedicalInsurance.Common
{
    class DllInvoke
    {
        #region ManagedInvoke
        /// <summary>
        /// C#调用Dll
        /// </summary>
        /// <param name="DllFileName">Dll文件名</param>
        /// <param name="NameSpace">命名空间</param>
        /// <param name="ClassName">类名</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="ObjArrayParams">传入参数</param>
        public static object ManagedInvoke(string DllFileName, string NameSpace, string ClassName, string MethodName, object[] ObjArrayParams)
        {
            object objValue = new object();

            try
            {
                // LoadFile needs an absolute path; a relative or missing path throws into the
                // outer catch.
                Assembly ass = System.Reflection.Assembly.LoadFile(DllFileName);

                Type type = ass.GetType(NameSpace + "." + ClassName);//命名空间.类名

                // An unknown type leaves type null, so this call throws into the outer catch, as
                // does a method name with several overloads.
                MethodInfo method = type.GetMethod(MethodName);//方法名

                // With no such method, the bare object created above is returned.
                if (method != null)
                {
                    object objInstance = Activator.CreateInstance(type);
                    try
                    {
                            if (ObjArrayParams == null)//传入为空时，执行方法，没有传入参数
                            {
                                objValue = method.Invoke(objInstance, null);
                            }
                            else//含有传入参数时，执行方法 包含传入参数
                            {
                                // Only element 0 is passed, converted to a string, so params {42}
                                // calls Method("42").
                                objValue = method.Invoke(objInstance, new object[] { ObjArrayParams[0].ToString() });
                            }
                    }
                    catch (Exception ex)
                    {
                        string inMes = "";
                        string outMes = "";
                        // An exception raised inside the called method arrives wrapped, so its own
                        // message is in InnerException.
                        if (ex.InnerException != null)
                        {
                            inMes = ex.InnerException.Message;
                        }
                        outMes = ex.Message;
                        GlobalVariables.writeLog("inMes:" + inMes);
                        GlobalVariables.writeLog("outMes:" + outMes);
                        Newtonsoft.Json.Linq.JObject objInput = new Newtonsoft.Json.Linq.JObject();
                        objInput.Add("errorCode", -1);
                        objInput.Add("errorMessage", outMes);
                        objValue = objInput;
                        return objValue;
                    }
                }

            }
            catch (Exception ex)
            {
                string inMes = "";
                if (ex.InnerException != null)
                {
                    inMes = ex.InnerException.Message;
                    GlobalVariables.writeLog("inMes:" + inMes);
                }
                objValue = JsonHelper.getIrisExceptionJson(-1, "DLL名：" + DllFileName + "，命名空间：" + NameSpace + ",类名：" + ClassName + ",方法名：" + MethodName + ",调用(ManagedInvoke)异常：", ex.Message);
            }

            return objValue;
        }
        #endregion
    }
}
