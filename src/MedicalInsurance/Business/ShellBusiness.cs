/*
 * Shows a modal interface-selection dialog for a hospital and turns the choice into a JSON reply.
 * If the dialog returns OK with a non-empty interface ID, the dialog's fields are copied into a
 * result object with errorCode 0. Cancelling, an empty ID or any exception gives an error JSON
 * with code -100 instead. The outcome is logged in every case before it is returned.
 */
using MedicalInsurance.Common;
using MedicalInsurance.Helper;
using Newtonsoft.Json.Linq;
using System;

namespace MedicalInsurance.Business
{
    class ShellBusiness
    {
        #region ShellBusiness
        /// <summary>
        /// 选择接口界面
        /// </summary>
        /// <param name="hospID">医院ID</param>
        public JObject showInterfaceChooseForm(string hospID)
        {
            // Declared dynamic so that assigning a property creates it as a JSON field on the
            // object.
            dynamic obj = new JObject();
            JObject result = new JObject();//最终返回的JSON数据
            try
            {
                IxlaVik.FInterfaceChoose FIChooseForm = new IxlaVik.FInterfaceChoose(hospID);
                if (FIChooseForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // An empty interface ID is handled the same way as a cancelled dialog.
                    if (FIChooseForm.interfaceDr != "")
                    {
                        obj.errorCode = 0;
                        obj.errorMessage = "";

                        dynamic data = new JObject();
                        data.HospitalNO = FIChooseForm.hospitalNO;
                        data.DLLName = FIChooseForm.dllName;
                        data.CenterURL = FIChooseForm.centerURL;
                        data.hospitalMedInsuAreaCode = FIChooseForm.areaCode;
                        data.HospitalDr = hospID;
                        data.HospitalName = FIChooseForm.hospitalName;
                        data.InterfaceID = FIChooseForm.interfaceID;
                        data.ID = FIChooseForm.interfaceDr;
                        data.operatorNO = FIChooseForm.operatorNO;
                        data.operatorName = FIChooseForm.operatorName;
                        data.insuRegionInterfaceDr = FIChooseForm.insuRegionInterfaceDr;
                        obj.result = data;
                        // The result is replaced only after every field is filled.
                        result = obj;
                    }
                    else
                    {
                        result = JsonHelper.getIrisExceptionJson(-100, "接口选择界面", "返回的接口类型为空");
                    }
                }
                else
                {
                    result = JsonHelper.getIrisExceptionJson(-100, "接口选择界面", "返回的接口类型为空");
                }
            }
            catch (Exception ex)
            {
                result = JsonHelper.getIrisExceptionJson(-100, "接口选择界面", ex.Message);
            }
            finally
            {
                // Runs on every path, including after an exception, so each call leaves one log
                // entry with its final JSON.
                GlobalVariables.writeLog("showInterfaceChooseForm", hospID, result.ToString());
            }
            //返回最终结果
            return result;
        }

        #endregion
    }
}
