/*
 * Returns the MAC address of the first interface, in system order, that is up and not loopback, as
 * uppercase hex digits without separators, or an empty string if none qualifies.
 */
using System.Net.NetworkInformation;

namespace MedicalInsurance.Common
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public class Common
    {
        /// <summary>
        /// 获取本机MAC地址（第一个已启用的非回环网卡），没有时返回空串
        /// </summary>
        public string GetMAC()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return ni.GetPhysicalAddress().ToString();
                }
            }
            return "";
        }
    }
}
