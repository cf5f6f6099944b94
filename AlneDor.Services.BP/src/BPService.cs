/*
 * Serves IBPService by passing each request, keyed by an XML identifier string, to a
 * GPTransportServiceImplService client and returning the client's result unchanged. Every method
 * builds its own client, makes one call to the client method of the same name, and then drops the
 * client. The class has no fields, so no state is carried between calls and the methods can be
 * called in any order. Whatever the client returns or throws reaches the caller as is, including
 * for a null or unknown xmlId, because no method here checks its input or catches errors.
 */
using AlneDor.IServices.BP;
using AlneDor.WebReference.BP;

namespace AlneDor.Services.BP
{
    /// <summary>
    /// The class has no fields, so a single instance can be shared, or new instances made, without
    /// affecting results.
    /// </summary>
    public class BPService : IBPService
    {
        /// <summary>
        /// 获取GP主题分类
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public string GetThemesCategoriesImpl(string xmlId)
        {
            // A fresh client is built on every call and none is reused, so any work the client's
            // constructor does is repeated for each request.
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            // The string comes straight back from the client, with no parsing, trimming or null
            // handling in between.
            return service.GetThemesCategoriesImpl(xmlId);
        }

        /// <summary>
        /// 获取gpSummary
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpSummaryModel GetGPSummaryImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPSummaryImpl(xmlId);
        }

        /// <summary>
        /// 获取gpHistoryExamination
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpHistoryExaminationModel GetGPHistoryExaminationImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPHistoryExaminationImpl(xmlId);
        }

        /// <summary>
        /// 获取gpTests
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpTestsModel GetGPTestsImpl(string xmlId)
        {
            // This uses the same single-call pattern as the methods above; the gpTestsModel
            // instance returned is the client's own object.
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPTestsImpl(xmlId);
        }

        /// <summary>
        /// 获取gpDiagnosisStepByStepModel
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpDiagnosisStepByStepModel GetGPDiagnosisStepByStepImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPDiagnosisStepByStepImpl(xmlId);
        }

        /// <summary>
        /// 获取GPTimeframesModel
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpTimeframesModel GetGPTimeframesImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPTimeframesImpl(xmlId);
        }

        /// <summary>
        /// 获取gpAssessmentSummaryModel
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpAssessmentSummaryModel GetGPAssessmentSummaryImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPAssessmentSummaryImpl(xmlId);
        }

        /// <summary>
        /// 获取gpAssessmentStepByStepModel
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpAssessmentStepByStepModel GetGPAssessmentStepByStepImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPAssessmentStepByStepImpl(xmlId);
        }

        /// <summary>
        /// 获取gpAssessmentDifferentialModel
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpAssessmentDifferentialModel GetGPAssessmentDifferentialImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            return service.GetGPAssessmentDifferentialImpl(xmlId);
        }

        /// <summary>
        /// 获取GPUrgentConsiderations
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpUrgentConsiderationsModel GetGPUrgentConsiderationsModelImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            // Unlike the earlier methods, this one and the next keep "Model" in their names, which
            // matches the client methods they call. Renaming one side needs the call updated by
            // hand.
            return service.GetGPUrgentConsiderationsModelImpl(xmlId);
        }

        /// <summary>
        /// 获取gpDiagnosisDifferentialModel
        /// </summary>
        /// <param name="xmlId">XML主键</param>
        /// <returns></returns>
        public gpDiagnosisDifferentialModel GetGPDiagnosisDifferentialModelImpl(string xmlId)
        {
            GPTransportServiceImplService service = new GPTransportServiceImplService();
            // This is the last forwarding method. A new one added here would follow the same
            // pattern of building a client and making one call.
            return service.GetGPDiagnosisDifferentialModelImpl(xmlId);
        }       
    }
}
