using System.Collections.Generic;

namespace AlneDor.IServices.BP
{
    /// <summary>
    /// BP 服务接口
    /// </summary>
    public interface IBPService
    {
        string GetThemesCategoriesImpl(string xmlId);
        AlneDor.WebReference.BP.gpSummaryModel GetGPSummaryImpl(string xmlId);
        AlneDor.WebReference.BP.gpHistoryExaminationModel GetGPHistoryExaminationImpl(string xmlId);
        AlneDor.WebReference.BP.gpTestsModel GetGPTestsImpl(string xmlId);
        AlneDor.WebReference.BP.gpDiagnosisStepByStepModel GetGPDiagnosisStepByStepImpl(string xmlId);
        AlneDor.WebReference.BP.gpTimeframesModel GetGPTimeframesImpl(string xmlId);
        AlneDor.WebReference.BP.gpAssessmentSummaryModel GetGPAssessmentSummaryImpl(string xmlId);
        AlneDor.WebReference.BP.gpAssessmentStepByStepModel GetGPAssessmentStepByStepImpl(string xmlId);
        AlneDor.WebReference.BP.gpAssessmentDifferentialModel GetGPAssessmentDifferentialImpl(string xmlId);
        AlneDor.WebReference.BP.gpUrgentConsiderationsModel GetGPUrgentConsiderationsModelImpl(string xmlId);
        AlneDor.WebReference.BP.gpDiagnosisDifferentialModel GetGPDiagnosisDifferentialModelImpl(string xmlId);
    }
}
