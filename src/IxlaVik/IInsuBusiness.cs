namespace IxlaVik
{
    interface IInsuBusiness
    {
        //初始化接口
        string Init(string InParam);
        //获取患者信息
        string GetPatientInfo(string InParam);
        //就诊登记
        string Register(string InParam);
        //费用明细上传
        string FeeUpload(string InParam);
        //患者结算信息
        string Settlement(string InParam);
        //统一入口
        string AgentFun(string InParam);
        //个性化业务平台直连
        string PlatformDirectConnect(string InParam);
    }
    public interface IMedInsuCard
    {
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="inputStr">读卡方式，0 市民卡，1 社区卡</param>
        /// <returns></returns>
        string Read(string inputStr);
        /// <summary>
        /// 验证社保卡密码
        /// </summary>
        /// <param name="sInpar"></param>
        /// <returns></returns>
        string VerfiyPin(string sInpar);
    }
}
