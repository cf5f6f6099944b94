using AlneDor.Config.Common;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊收费客户端接口地址（网站平台接口的地址与端口取自系统参数）
    /// </summary>
    public static class OuInvoiceApiUrl
    {
        /// <summary>
        /// 会员卡可用项目查询
        /// </summary>
        public static string uspVIPItemProductQry
        {
            get { return "http://" + Utils.GetSystemSetting("WebIntfHost") + ":" + Utils.GetSystemSetting("WebIntfPort") + "/OuInvoice/uspVIPItemProductQry"; }
        }
    }
}
