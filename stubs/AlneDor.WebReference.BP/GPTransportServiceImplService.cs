// 代替外部临床决策支持服务器的 Web 引用客户端 GPTransportServiceImplService：本机没有该服务器，每次调用都像一个没有内容的服务器那样回答（空文本、空列表）。
namespace AlneDor.WebReference.BP
{
    /// <summary>
    /// 临床决策支持服务的客户端
    /// </summary>
    public class GPTransportServiceImplService
    {
        /// <summary>
        /// 主题分类
        /// </summary>
        public string GetThemesCategoriesImpl(string xmlId)
        {
            return string.Empty;
        }

        /// <summary>
        /// 归纳总结
        /// </summary>
        public gpSummaryModel GetGPSummaryImpl(string xmlId)
        {
            return new gpSummaryModel();
        }

        /// <summary>
        /// 病史与检查
        /// </summary>
        public gpHistoryExaminationModel GetGPHistoryExaminationImpl(string xmlId)
        {
            return new gpHistoryExaminationModel();
        }

        /// <summary>
        /// 推荐检验
        /// </summary>
        public gpTestsModel GetGPTestsImpl(string xmlId)
        {
            return new gpTestsModel();
        }

        /// <summary>
        /// 诊断步骤
        /// </summary>
        public gpDiagnosisStepByStepModel GetGPDiagnosisStepByStepImpl(string xmlId)
        {
            return new gpDiagnosisStepByStepModel();
        }

        /// <summary>
        /// 治疗时间框架
        /// </summary>
        public gpTimeframesModel GetGPTimeframesImpl(string xmlId)
        {
            return new gpTimeframesModel();
        }

        /// <summary>
        /// 评估总结
        /// </summary>
        public gpAssessmentSummaryModel GetGPAssessmentSummaryImpl(string xmlId)
        {
            return new gpAssessmentSummaryModel();
        }

        /// <summary>
        /// 评估步骤
        /// </summary>
        public gpAssessmentStepByStepModel GetGPAssessmentStepByStepImpl(string xmlId)
        {
            return new gpAssessmentStepByStepModel();
        }

        /// <summary>
        /// 评估鉴别
        /// </summary>
        public gpAssessmentDifferentialModel GetGPAssessmentDifferentialImpl(string xmlId)
        {
            return new gpAssessmentDifferentialModel();
        }

        /// <summary>
        /// 紧急考虑
        /// </summary>
        public gpUrgentConsiderationsModel GetGPUrgentConsiderationsModelImpl(string xmlId)
        {
            return new gpUrgentConsiderationsModel();
        }

        /// <summary>
        /// 诊断鉴别
        /// </summary>
        public gpDiagnosisDifferentialModel GetGPDiagnosisDifferentialModelImpl(string xmlId)
        {
            return new gpDiagnosisDifferentialModel();
        }
    }
}
