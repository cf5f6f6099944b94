using AlneDor.WebReference.BP;
using Proxy_AlneDor.IServices.BP;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 辅助决策服务（IBPService）的客户端调用
    /// </summary>
    public static class IBPService
    {
        static readonly AlneDor.IServices.BP.IBPService Proxy = new ProxyFor_IBPService();

        public static gpAssessmentSummaryModel GetGPAssessmentSummaryImpl(string xmlId)
        {
            return Proxy.GetGPAssessmentSummaryImpl(xmlId);
        }

        public static gpUrgentConsiderationsModel GetGPUrgentConsiderationsModelImpl(string xmlId)
        {
            return Proxy.GetGPUrgentConsiderationsModelImpl(xmlId);
        }
    }
}
