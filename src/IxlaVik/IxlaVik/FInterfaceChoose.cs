/*
 * Dialog that lets the operator pick one insurance interface for a HIS hospital. On load it maps
 * the HIS hospital ID to the platform hospital Dr, stores it in GlobalVariables.hospitalDr and
 * fills the grid from the interface list. OK combines that stored Dr with the selected row's ID to
 * fetch the full configuration, copies its fields into the public strings and sets DialogResult to
 * OK, so callers read those fields only after an OK result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MedicalInsurance.Business;
using MedicalInsurance.Common;
using MedicalInsurance.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IxlaVik
{
    /// <summary>
    /// 接口选择界面
    /// </summary>
    public partial class FInterfaceChoose : Form
    {
        /// <summary>
        /// HIS hospital ID from the caller, used only at load to look up the platform Dr.
        /// </summary>
        private string hospID;

        /// <summary>
        /// Results of a confirmed choice: each stays empty until OK succeeds, then holds its result
        /// field as text, or "" if that field is absent.
        /// </summary>
        public string interfaceDr = "";
        public string interfaceID = "";
        public string hospitalNO = "";
        public string hospitalName = "";
        public string dllName = "";
        public string centerURL = "";
        public string areaCode = "";
        public string operatorNO = "";
        public string operatorName = "";
        public string insuRegionInterfaceDr = "";

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="hospID">HIS医院ID</param>
        public FInterfaceChoose(string hospID)
        {
            InitializeComponent();
            this.hospID = hospID;
        }

        /// <summary>
        /// 加载：取平台医院Dr，列出该医院的接口
        /// </summary>
        private void FInterfaceChoose_Load(object sender, EventArgs e)
        {
            InsuServices insuServices = new InsuServices();
            string hospDr;
            // On a nonzero return the out value holds the error text instead of the Dr, so it is
            // shown and the grid stays empty.
            if (insuServices.getPlatformHospitalDr(hospID, out hospDr) != 0)
            {
                MessageBox.Show(hospDr);
                return;
            }
            // btnOK_Click reads this global back. int.Parse throws if the returned Dr is not
            // numeric.
            GlobalVariables.hospitalDr = int.Parse(hospDr);
            JObject joInterface = insuServices.getInterface();
            // The result.data array, taken as JSON text, becomes a DataTable whose columns are the
            // grid columns; btnOK_Click needs its ID column.
            dgvInterface.DataSource = JsonConvert.DeserializeObject<DataTable>(JsonHelper.getJsonValue(joInterface, "result.data"));
        }

        /// <summary>
        /// 确定：取所选接口的配置信息
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (dgvInterface.CurrentRow == null)
            {
                MessageBox.Show("请选择一个接口！");
                return;
            }
            int rowID = Convert.ToInt32(dgvInterface.CurrentRow.Cells["ID"].Value);
            JObject joInterface = new InsuServices().getspecifiedInterface(GlobalVariables.hospitalDr, rowID);
            string errorMessage;
            // A nonzero errorCode shows the message and leaves the fields and the dialog as they
            // were.
            if (JsonHelper.parseBusinessJson(joInterface, out errorMessage) != 0)
            {
                MessageBox.Show(errorMessage);
                return;
            }
            interfaceDr = JsonHelper.getJsonValue(joInterface, "result.ID");
            interfaceID = JsonHelper.getJsonValue(joInterface, "result.InterfaceID");
            hospitalNO = JsonHelper.getJsonValue(joInterface, "result.HospitalNO");
            hospitalName = JsonHelper.getJsonValue(joInterface, "result.HospitalName");
            dllName = JsonHelper.getJsonValue(joInterface, "result.DLLName");
            centerURL = JsonHelper.getJsonValue(joInterface, "result.CenterURL");
            areaCode = JsonHelper.getJsonValue(joInterface, "result.hospitalMedInsuAreaCode");
            operatorNO = JsonHelper.getJsonValue(joInterface, "result.operatorNO");
            operatorName = JsonHelper.getJsonValue(joInterface, "result.operatorName");
            insuRegionInterfaceDr = JsonHelper.getJsonValue(joInterface, "result.insuRegionInterfaceDr");
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
