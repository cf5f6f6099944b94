using AlneDor.IBusiness.HuRmSystem;
using Proxy_AlneDor.IBusiness.HuRmSystem;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 药库数据业务（IHuDataBusiness）的客户端调用
    /// </summary>
    public static class HuDataBusiness
    {
        static readonly IHuDataBusiness Proxy = new ProxyFor_IHuDataBusiness();

        public static void DeleteHuCheck(int HuCheckId)
        {
            Proxy.DeleteHuCheck(HuCheckId);
        }

        public static void DeleteAFAttendanceRecord(int Month)
        {
            Proxy.DeleteAFAttendanceRecord(Month);
        }
    }
}
