/*
 * Implements IBPService as a client-side proxy: no method does local work, and each one forwards
 * its call to a remote endpoint. Every method follows the same path. It puts xmlId into an
 * argument list and leaves Types null. It then calls the inherited TheReQuseter.RequseteWeb with
 * the ApiTypeMap.MapConfigKey, the interface's full name, its own method name as a string, the
 * arguments and a URL from the inherited GetOneUrl. Finally it casts the object that comes back to
 * its declared return type. This class keeps no state of its own between calls.
 */
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.BP;

namespace Proxy_AlneDor.IServices.BP
{
	/// <summary>
	/// IBPService代理
	/// </summary>
	public class ProxyFor_IBPService : ProxyBase , AlneDor.IServices.BP.IBPService
	{
		/// <summary>
		/// 获取专题分类
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public string GetThemesCategoriesImpl(string xmlId)
		{
     		// The list holds the call's arguments as plain objects. It is passed to RequseteWeb
     		// with the interface and method name, so each operation here sends only its single
     		// xmlId.
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			// Types is declared but never filled, so every method in this class passes null for
			// it.
			string[] Types=null;
			
			// The interface name and method name are plain string literals, so they do not follow
			// a rename of the interface or method. Each literal here matches the name of the
			// method that contains it. The object returned is cast straight to string: a null
			// result is returned as null, and a non-string object throws InvalidCastException.
			string result = (string)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetThemesCategoriesImpl", PMS, Types,GetOneUrl());
			// The string is handed back as received, with no parsing or checking in this class.
			return result;
		}
		/// <summary>
		/// 获取GPSummary模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpSummaryModel GetGPSummaryImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			// The cast to gpSummaryModel means the object returned by RequseteWeb must already be
			// of that type or null; any other type throws InvalidCastException here.
			AlneDor.WebReference.BP.gpSummaryModel result = (AlneDor.WebReference.BP.gpSummaryModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPSummaryImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取gpHistoryExamination模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpHistoryExaminationModel GetGPHistoryExaminationImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			// This repeats the GetGPSummaryImpl pattern; only the operation name string and the
			// target type gpHistoryExaminationModel differ.
			AlneDor.WebReference.BP.gpHistoryExaminationModel result = (AlneDor.WebReference.BP.gpHistoryExaminationModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPHistoryExaminationImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取gpTestsModel模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpTestsModel GetGPTestsImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			AlneDor.WebReference.BP.gpTestsModel result = (AlneDor.WebReference.BP.gpTestsModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPTestsImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取gpDiagnosisStepByStep模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpDiagnosisStepByStepModel GetGPDiagnosisStepByStepImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			// GetOneUrl is called again on every request, so each call may go to whatever URL it
			// returns at that moment.
			AlneDor.WebReference.BP.gpDiagnosisStepByStepModel result = (AlneDor.WebReference.BP.gpDiagnosisStepByStepModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPDiagnosisStepByStepImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取GPTimeframes模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpTimeframesModel GetGPTimeframesImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			AlneDor.WebReference.BP.gpTimeframesModel result = (AlneDor.WebReference.BP.gpTimeframesModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPTimeframesImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取GPAssessmentSummary模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpAssessmentSummaryModel GetGPAssessmentSummaryImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			// Each call is its own request through TheReQuseter, so fetching several GP modules
			// for one xmlId means one round trip per module.
			AlneDor.WebReference.BP.gpAssessmentSummaryModel result = (AlneDor.WebReference.BP.gpAssessmentSummaryModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPAssessmentSummaryImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取GPAssessmentStepByStep模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpAssessmentStepByStepModel GetGPAssessmentStepByStepImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			AlneDor.WebReference.BP.gpAssessmentStepByStepModel result = (AlneDor.WebReference.BP.gpAssessmentStepByStepModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPAssessmentStepByStepImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取GPAssessmentDifferential模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpAssessmentDifferentialModel GetGPAssessmentDifferentialImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			AlneDor.WebReference.BP.gpAssessmentDifferentialModel result = (AlneDor.WebReference.BP.gpAssessmentDifferentialModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPAssessmentDifferentialImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取GPUrgentConsiderationsModel模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpUrgentConsiderationsModel GetGPUrgentConsiderationsModelImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			// The operation name keeps the "Model" suffix, as in
			// GetGPUrgentConsiderationsModelImpl, because it must match this method's own name
			// string exactly.
			AlneDor.WebReference.BP.gpUrgentConsiderationsModel result = (AlneDor.WebReference.BP.gpUrgentConsiderationsModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPUrgentConsiderationsModelImpl", PMS, Types,GetOneUrl());
			return result;
		}
		/// <summary>
		/// 获取GPDiagnosisDifferentialModel模块数据
		/// </summary>
		/// <param name="xmlId">XML文件ID</param>
		public AlneDor.WebReference.BP.gpDiagnosisDifferentialModel GetGPDiagnosisDifferentialModelImpl(string xmlId)
		{
     		List<object> PMS = new List<object>();
			PMS.Add(xmlId);
			
			string[] Types=null;
			
			// This operation name also ends in "Model". Unlike the earlier GP methods, the string
			// must keep that suffix to match GetGPDiagnosisDifferentialModelImpl.
			AlneDor.WebReference.BP.gpDiagnosisDifferentialModel result = (AlneDor.WebReference.BP.gpDiagnosisDifferentialModel)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey,"AlneDor.IServices.BP.IBPService", "GetGPDiagnosisDifferentialModelImpl", PMS, Types,GetOneUrl());
			return result;
		}
	}
}
