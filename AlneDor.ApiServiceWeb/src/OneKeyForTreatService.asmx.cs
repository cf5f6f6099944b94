/*
 * Exposes a SOAP web service for patient lookup and registration, dictionary lists, treatment
 * plans, records, charging, invoices and patient profile data. Most web methods create a new
 * DiagnosticService for each call and return its ReturnValue untouched, and their XmlInclude
 * attributes name the concrete result types the XML serializer must know. A block of methods
 * instead forwards an xmlId string to a new GPTransportServiceImplService and returns that
 * client's own model object or string. Nothing is stored on the class, so calls are independent,
 * and any order between them is left to callers and the services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Services.WebServerInterface;
using System.Xml.Serialization;
using System.Collections;

namespace AlneDor.ApiServiceWeb
{
    /// <summary>
    /// OneKeyForTreatService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://his-service.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class OneKeyForTreatService : System.Web.Services.WebService
    {
        #region 所有WebServer域中实现的内容
        #region 包括医生、护士、医技

        #region  门诊医生工作站服务端接口实现

        #region 增删改

        #region 病人接诊	

        #region 加载病人列表

        #region 验证身份证号是否存在
        /// <summary>
        /// 验证身份证号是否存在
        /// </summary>
        /// <param name="IdCardNo">身份证号</param>
        /// <param name="LocationID">科室</param>
        /// <returns></returns>
        [WebMethod]
        public ReturnValue IsExistIdCard(string IdCardNo, int LocationID)
        {
            // IdCardNo and LocationID are forwarded unchanged. The card number gets no format,
            // empty or null check here, so whatever the client sends reaches DiagnosticService.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.IsExistIdCard(IdCardNo, LocationID);
        }
        #endregion

        #region 验证手机号是否存在
        /// <summary>
        /// 验证手机号是否存在
        /// </summary>
        /// <param name="Mobile">手机号</param>
        /// <param name="LocationID">科室</param>
        /// <returns></returns>
        [WebMethod]
        public ReturnValue IsExistMobile(string Mobile, int LocationID)
        {
            // This has the same shape as IsExistIdCard, with the mobile number in place of the
            // card number. Whatever the service puts in its ReturnValue is returned as is.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.IsExistMobile(Mobile, LocationID);
        }
        #endregion

        #region 获取检查项目信息
        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <param name="Condition">检索条件</param>
        /// <param name="LocationId">当前科室</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsItem>))]
        public ReturnValue GetItems(string Condition, Int32 LocationId)
        {
            // Condition and LocationId go straight through. The List<BsItem> registration above
            // lets a list of that type inside the result be serialized.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetItems(Condition, LocationId);
        }
        #endregion

        #endregion

        #region 病人检索
        /// <summary>
        /// 病人检索
        /// </summary>
        /// <param name="LocationId">科室Id</param>
        /// <param name="Condition">检索条件</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsPatientCache>))]
        public ReturnValue GetPatient(int LocationId, string Condition)
        {
            // The argument order here is location first, then condition, which is the reverse of
            // GetItems. Callers and this forwarding line must keep to that order.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetPatient(LocationId, Condition);
        }
        #endregion

        #region 添加病人信息
        /// <summary>
        /// 添加病人信息
        /// </summary>
        /// <param name="pmPatient">病人信息</param>
        /// <returns>返回更改记录数</returns>
        [WebMethod]
        [XmlInclude(typeof(PMTransmit))]
        [XmlInclude(typeof(List<PMTransmit>))]
        public ReturnValue AddPatient(PMAddPatient pmPatient)
        {
            // PMAddPatient arrives already deserialized from the SOAP body. The PMTransmit and
            // List<PMTransmit> registrations let those types travel in this method's messages.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.AddPatient(pmPatient);
        }
        #endregion

        #endregion

        #region 加载频次列表
        /// <summary>
        /// 加载频次列表
        /// </summary>
        /// <returns>频次集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsFrequency>))] 
        public ReturnValue CboBindingBsFrequency()
        {
            // This takes no arguments, so every call fetches the full frequency list from the
            // service. The usage, unit, dosage-form and examination-class list methods below
            // follow the same pattern.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.CboBindingBsFrequency();
        }
        #endregion

        #region 加载用法列表
        /// <summary>
        /// 加载用法列表
        /// </summary>
        /// <returns>用法集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsUsage>))] 
        public ReturnValue CboBindingBsUsage()
        {
            // The usage list is fetched in full on each call, with List<BsUsage> registered for
            // serialization.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.CboBindingBsUsage();
        }
        #endregion

        #region 加载计量单位列表
        /// <summary>
        /// 加载计量单位列表
        /// </summary>
        /// <returns>计量单位集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsUnit>))] 
        public ReturnValue CboBindingBsUnit()
        {
            // The unit list is fetched in full on each call, with List<BsUnit> registered.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.CboBindingBsUnit();
        }
        #endregion

        #region 中草药剂型列表
        /// <summary>
        /// 中草药剂型列表
        /// </summary>
        /// <returns>剂型集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsMzFeety>))] 
        public ReturnValue CboBindingBsMzFeety()
        {
            // This registers the same List<BsMzFeety> as GetBsMzFeety further down but calls a
            // different service method, CboBindingBsMzFeety. A change to one of these endpoints
            // does not carry over to the other.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.CboBindingBsMzFeety();
        }
        #endregion

        #region 加载体检分类列表
        /// <summary>
        /// 加载体检分类列表
        /// </summary>
        /// <returns>体检分类集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsTjItemClass>))] 
        public ReturnValue CboBindingBsTjItemClass()
        {
            // The examination-class list is fetched with no filter, and List<BsTjItemClass> is
            // registered.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.CboBindingBsTjItemClass();
        }
        #endregion

        #region 获得常用用法
        /// <summary>
        /// 获得常用用法
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns>常用用法集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsUsageItem>))]
        public ReturnValue GetBsUsageItemList(int locationId)
        {
            // locationId is forwarded unchanged, so the set of usage items returned depends
            // entirely on how the service uses that id.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsUsageItemList(locationId);
        }
        #endregion

        #region 保存病人诊疗方案
        /// <summary>
        /// 保存病人诊疗方案
        /// </summary>
        /// <param name="pmTreatmentPlan">诊疗方案</param>
        /// <returns>返回更改记录数</returns>
        [WebMethod]
        public ReturnValue SaveTreatmentPlan(PMTreatmentPlan pmTreatmentPlan)
        {
            // There is no XmlInclude here because PMTreatmentPlan is the declared parameter type,
            // so the serializer already knows it from the signature. The service's result is
            // returned unchanged.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.SaveTreatmentPlan(pmTreatmentPlan);
        }
        #endregion

        #region 添加就诊电子病历
        /// <summary>
        /// 添加就诊电子病历
        /// </summary>
        /// <param name="ademr">AdEmr实体</param>
        /// <returns>更改记录数</returns>
        [WebMethod]
        public ReturnValue AddAdemr(AdEmr ademr)
        {
            // The AdEmr entity is passed whole to the service, and its ReturnValue comes back
            // untouched.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.AddAdemr(ademr);
        }
        #endregion
        #endregion

        #endregion

        #region 患者教育相关接口
        #region 患者教育-获取政策主题库方法
        /// <summary>
        ///  患者教育-获取政策主题库方法
        /// </summary>
        /// <param name="xmlId">查询条件</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(String))]
        public String GetThemesCategoriesImpl(String xmlId)
        {
            // Unlike the DiagnosticService endpoints, this returns a plain string straight from a
            // new GPTransportServiceImplService, with no ReturnValue wrapper. Failures therefore
            // surface as whatever that client call raises, not as a wrapped result.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetThemesCategoriesImpl(xmlId);
        }
        #endregion

        #region 政药-归纳总结
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpSummaryModel))]
        public AlneDor.WebReference.BP.gpSummaryModel GetGPSummaryImpl(string xmlId)
        {
            // This returns the client's own gpSummaryModel type, so that type becomes part of this
            // service's contract, and a change to it changes what callers receive.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPSummaryImpl(xmlId);
        }
        #endregion

        #region 政药提取主题中的病例参考
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpHistoryExaminationModel))]
        public AlneDor.WebReference.BP.gpHistoryExaminationModel GetGPHistoryExaminationImpl(String xmlId)
        {
            // The same forwarding pattern applies: a new client is built for each call, and xmlId
            // is passed through with no check.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPHistoryExaminationImpl(xmlId);
        }
        #endregion

        #region 推荐检验
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpTestsModel))]
        public AlneDor.WebReference.BP.gpTestsModel GetGPTestsImpl(String xmlId)
        {
            // This returns gpTestsModel directly from the client call with the same xmlId.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPTestsImpl(xmlId);
        }
        #endregion

        #region 诊断时间框架
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpDiagnosisStepByStepModel))]
        public AlneDor.WebReference.BP.gpDiagnosisStepByStepModel GetGPDiagnosisStepByStepImpl(String xmlId)
        {
            // The client's gpDiagnosisStepByStepModel result is returned without any mapping into
            // local model types.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPDiagnosisStepByStepImpl(xmlId);
        }
        #endregion

        #region 治疗时间框架
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpTimeframesModel))]
        public AlneDor.WebReference.BP.gpTimeframesModel GetGPTimeframesImpl(String xmlId)
        {
            // xmlId is forwarded unchanged, and the gpTimeframesModel comes back as the client
            // produced it.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPTimeframesImpl(xmlId);
        }
        #endregion

        #region 诊疗建议归纳总结
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpAssessmentSummaryModel))]
        public AlneDor.WebReference.BP.gpAssessmentSummaryModel GetGPAssessmentSummaryImpl(String xmlId)
        {
            // This uses the same pattern as the other GP methods; only the client method and the
            // registered model type differ.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPAssessmentSummaryImpl(xmlId);
        }
        #endregion

        #region 治疗/诊疗安排
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpAssessmentStepByStepModel))]
        public AlneDor.WebReference.BP.gpAssessmentStepByStepModel GetGPAssessmentStepByStepImpl(String xmlId)
        {
            // This returns gpAssessmentStepByStepModel straight from the client.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPAssessmentStepByStepImpl(xmlId);
        }
        #endregion

        #region 诊疗/治疗鉴别诊断
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpAssessmentDifferentialModel))]
        public AlneDor.WebReference.BP.gpAssessmentDifferentialModel GetGPAssessmentDifferentialImpl(String xmlId)
        {
            // This returns gpAssessmentDifferentialModel straight from the client.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPAssessmentDifferentialImpl(xmlId);
        }
        #endregion

        #region 紧急考虑
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpUrgentConsiderationsModel))]
        public AlneDor.WebReference.BP.gpUrgentConsiderationsModel GetGPUrgentConsiderationsModelImpl(String xmlId)
        {
            // The web method name and the client method name match exactly, as in every GP method
            // here, so renaming one side also means updating this forwarding line.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPUrgentConsiderationsModelImpl(xmlId);
        }
        #endregion

        #region 诊断鉴别诊断
        [WebMethod]
        [XmlInclude(typeof(AlneDor.WebReference.BP.gpDiagnosisDifferentialModel))]
        public AlneDor.WebReference.BP.gpDiagnosisDifferentialModel GetGPDiagnosisDifferentialModelImpl(String xmlId)
        {
            // This is the last of the GP methods. Its result type is gpDiagnosisDifferentialModel,
            // registered above.
            AlneDor.WebReference.BP.GPTransportServiceImplService gpservice = new AlneDor.WebReference.BP.GPTransportServiceImplService();
            return gpservice.GetGPDiagnosisDifferentialModelImpl(xmlId);
        }
        #endregion


        #region 通过查询条件获取病症信息
        /// <summary>
        /// 通过查询条件获取病症信息
        /// </summary>
        /// <param name="Condition">查询条件</param>
        /// <returns>病症信息集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsDis>))]
        public ReturnValue GetDisease(string Condition)
        {
            // This returns to the DiagnosticService pattern. Condition is forwarded as is, and
            // List<BsDis> is registered for the result.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetDisease(Condition);
        }
        #endregion

        #region 通过查询条件获取评估信息
        /// <summary>
        /// 通过查询条件获取评估信息
        /// </summary>
        /// <param name="Condition">查询条件</param>
        /// <returns>评估信息集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<Assessment>))]
        public ReturnValue GetAssess(string Condition)
        {
            DiagnosticService diagService = new DiagnosticService();
            // Condition is forwarded as is, and List<Assessment> is registered for the result.
            return diagService.GetAssess(Condition);
        }
        #endregion

        #region 根据病症通过查询条件获取病患类型信息
        /// <summary>
        /// 根据病症通过查询条件获取病患类型信息
        /// </summary>
        /// <param name="Disease">病症</param>
        /// <returns>病患类型信息集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<String>))]
        public ReturnValue GetPatientGroup(String Disease)
        {
            // The disease string is the only input. List<String> is registered so a plain string
            // list inside the result can be serialized.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetPatientGroup(Disease);
        }
        #endregion

        #region 根据病症和病患类型获取治法
        /// <summary>
        /// 根据病症和病患类型获取治法
        /// </summary>
        /// <param name="Disease">病症</param>
        /// <param name="PatientGroup">病患类型</param>
        /// <returns>治法集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsIll>))]
        public ReturnValue GetTreatMent(String Disease, String PatientGroup)
        {
            // This takes Disease and PatientGroup in the same order as GetCurePrinciple. It calls
            // a different service method and registers List<BsIll> instead of List<BsItemList>.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetTreatMent(Disease, PatientGroup);
        }
        #endregion

        #region 根据病症和病患类型获取治则
        /// <summary>
        /// 根据病症和病患类型获取治则
        /// </summary>
        /// <param name="Disease">病症</param>
        /// <param name="PatientGroup">病患类型</param>
        /// <returns>治则集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsItemList>))]
        public ReturnValue GetCurePrinciple(String Disease, String PatientGroup)
        {
            // These are the same two inputs as GetTreatMent, but the result is registered as
            // List<BsItemList>.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetCurePrinciple(Disease, PatientGroup);
        }
        #endregion

        #region 根据维度通用名获取该科室下的所有医技项目
        /// <summary>
        /// 根据维度通用名获取该科室下的所有医技项目
        /// </summary>
        /// <param name="lstCommonName">维度集合</param>
        /// <param name="locationID">当前操作员科室ID</param>
        /// <returns>医技项目清单</returns>
        [WebMethod]
        [XmlInclude(typeof(DictionaryEntry[]))]
        public ReturnValue GetItemByDimCommonName(string[] lstCommonName, int locationID)
        {
            // This takes a string array, while GetItemByCommonName takes a List<string>. On the
            // wire both are sequences of strings, but the service receives the collection type
            // declared here. DictionaryEntry[] is registered for the result.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetItemByDimCommonName(lstCommonName, locationID);
        }
        #endregion

        #region 根据通用名获取该科室下的所有医技项目
        /// <summary>
        /// 根据通用名获取该科室下的所有医技项目
        /// </summary>
        /// <param name="listCommonName">通用名集合</param>
        /// <param name="locationID">当前操作员科室ID</param>
        /// <returns>医技项目清单</returns>
        [WebMethod]
        [XmlInclude(typeof(DictionaryEntry[]))]
        public ReturnValue GetItemByCommonName(List<string> listCommonName, int locationID)
        {
            // This is the list-typed counterpart of GetItemByDimCommonName. It uses the same
            // locationID scoping and the same DictionaryEntry[] registration, but calls a separate
            // service method.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetItemByCommonName(listCommonName, locationID);
        }
        #endregion
        #endregion

        #region 门诊医技申请单发药
        #region 门诊医生工作站服务端接口实现

        #region 门诊医技申请单发药
        #region 加载药品剂型
        /// <summary>
        /// 加载药品剂型
        /// </summary>
        /// <returns>返回数据集</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsMzFeety>))]
        public ReturnValue GetBsMzFeety()
        {
            // This calls GetBsMzFeety, not CboBindingBsMzFeety, even though both endpoints
            // register List<BsMzFeety>.
            DiagnosticService ds = new DiagnosticService();
            return ds.GetBsMzFeety();
        }
        #endregion

        #region 查询组套信息根据组套分类
        /// <summary>
        /// 查询组套信息根据组套分类
        /// </summary>
        /// <param name="LsGroupType">模糊查询条件的组套分类</param>
        /// <param name="locationID">当前科室ID</param>
        /// <returns>返回数据集</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsItem>))]
        public ReturnValue GetItemsByType(int LsGroupType, int locationID)
        {
            // LsGroupType is an int and is forwarded with locationID, with no check on either
            // value.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetItemsByType(LsGroupType, locationID);
        }
        #endregion

        #region  查询已接收的换方记录
        /// <summary>
        /// 查询已接收的换方记录
        /// </summary>
        /// <returns>返回数据集</returns>
        [WebMethod]
        [XmlInclude(typeof(List<OuInvoiceDtl>))]
        public ReturnValue LoadRecipeChargeInfo(int mzregid)
        {
            // mzregid is the only input. The service builds the List<OuInvoiceDtl> result that
            // this method registers.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.LoadRecipeChargeInfo(mzregid);
        }
        #endregion

        #region 提交收费
        /// <summary>
        /// 提交收费
        /// </summary>
        /// <param name="BalanceInfo">提交单据信息</param>
        /// <returns>更改记录数</returns>
        [WebMethod]
        public ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo)
        {
            // The PMSaveBalanceInfo document is handed to the service whole, and whatever
            // ReturnValue it produces is returned without inspection.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.SaveCharge(BalanceInfo);
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
        #region 门诊医生工作站
        #region 门诊病人获取病人发药单号

        #region 获取单号
        /// <summary>
        /// 获取单号
        /// </summary>
        /// <returns>病人发药单号</returns>
        [WebMethod]
        public ReturnValue GetRecipeNum()
        {
            // This takes no input, so the returned number comes entirely from DiagnosticService.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetRecipeNum();
        }

        #endregion
        #endregion
        #endregion

        #region 获取病人详细信息
        /// <summary>
        /// 获取病人详细信息
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <param name="locationID">科室</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(List<uspBsPatient>))]
        public ReturnValue GetPatientDetails(int patID, int locationID)
        {
            DiagnosticService diagService = new DiagnosticService();

            // patID and locationID are forwarded in that order, and List<uspBsPatient> is
            // registered for the result.
            return diagService.GetPatientDetails(patID, locationID);
        }
        #endregion

        #region 获取病人头像
        [WebMethod]
        [XmlInclude(typeof(List<BsPatientPhoto>))]
        public ReturnValue GetPatientPhoto(int patID)
        {
            DiagnosticService diagService = new DiagnosticService();

            // Only the patient id is used. The photo list type BsPatientPhoto is registered so
            // photo entries in the result can be serialized.
            return diagService.GetPatientPhoto(patID);
        }
        #endregion

        #region 查询门诊病人费用信息
        /// <summary>
        /// 查询门诊病人费用信息
        /// </summary>
        /// <param name="PatId">病人Id</param>
        /// <param name="locationId">科室Id</param>
        /// <returns>费用单集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<UspPatInvoiceInfo>))]
        public ReturnValue GetPatInvoiceInfoByPatId(int PatId, int locationId)
        {
            DiagnosticService diagService = new DiagnosticService();
            // PatId and locationId go through unchanged, and List<UspPatInvoiceInfo> is registered
            // for the result.
            return diagService.GetPatInvoiceInfoByPatId(PatId, locationId);
        }
        #endregion

        #region 查询费用明细项目类型信息
        /// <summary>
        /// 查询费用明细项目类型信息
        /// </summary>
        /// <param name="invoID">费用单ID</param>
        /// <returns>费用明细项目类型明细</returns>
        [WebMethod]
        [XmlInclude(typeof(List<uspOuInvoiceInvItemGoupSumQry>))]
        public ReturnValue GetOuInvoiceInvItemGoupSum(int invoID)
        {
            DiagnosticService diagService = new DiagnosticService();
            // The invoice id alone selects the grouped sums, and
            // List<uspOuInvoiceInvItemGoupSumQry> is registered for the result.
            return diagService.GetOuInvoiceInvItemGoupSum(invoID);
        }
        #endregion

        #region 查询发票费用明细
        /// <summary>
        /// 查询发票费用明细
        /// </summary>
        /// <param name="invoId">费用单ID</param>
        /// <returns>诊疗收据费用明细集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<uspOuInvoiceDtlQry>))]
        public ReturnValue GetUspOuInvoiceDtl(int invoId)
        {
            DiagnosticService diagService = new DiagnosticService();

            // This uses the same invoice id as GetOuInvoiceInvItemGoupSum but returns line detail
            // registered as List<uspOuInvoiceDtlQry>.
            return diagService.GetUspOuInvoiceDtl(invoId);
        }
        #endregion

        #region 根据病人ID获得就诊历史记录
        /// <summary>
        /// 根据病人ID获得就诊历史记录
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(List<UspOuHosInfoQry>))]
        public ReturnValue GetLstVistRecordByPatID(int patID)
        {
            DiagnosticService diagService = new DiagnosticService();

            // The three GetLstVistRecordByPatID methods share a summary and take the same patID.
            // They register different result types (UspOuHosInfoQry, UspOuRecipeDtl,
            // PMTjItemRecords) and call separate service methods, so they are not interchangeable.
            return diagService.GetLstVistRecordByPatID(patID);
        }
        #endregion

        #region 根据病人ID获得就诊历史记录
        /// <summary>
        /// 根据病人ID获得就诊历史记录
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(List<UspOuRecipeDtl>))]
        public ReturnValue GetLstVistRecordByPatID2(int patID)
        {
            DiagnosticService diagService = new DiagnosticService();

            // This is the second variant; its result is registered as List<UspOuRecipeDtl>.
            return diagService.GetLstVistRecordByPatID2(patID);
        }
        #endregion

        #region 根据病人ID获得就诊历史记录
        /// <summary>
        /// 根据病人ID获得就诊历史记录
        /// </summary>
        /// <param name="patID">病人ID</param>
        /// <returns></returns>
        [WebMethod]
        [XmlInclude(typeof(List<PMTjItemRecords>))]
        public ReturnValue GetLstVistRecordByPatID3(int patID)
        {
            DiagnosticService diagService = new DiagnosticService();

            // This is the third variant; its result is registered as List<PMTjItemRecords>.
            return diagService.GetLstVistRecordByPatID3(patID);
        }
        #endregion

        #region 查询发药明细项目类型
        /// <summary>
        /// 查询发药明细项目类型
        /// </summary>
        /// <returns>发药明细项目类型集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsInvMzItem>))]
        public ReturnValue GetBsInvMzItem()
        {
            DiagnosticService diagService = new DiagnosticService();
            // This takes no arguments and registers List<BsInvMzItem> for the result.
            return diagService.GetBsInvMzItem();
        }
        #endregion

        #region 获得单元比例
        /// <summary>
        /// 获得单元比例
        /// </summary>
        /// <param name="locationID">当前登陆科室ID</param>
        /// <returns>单元比例</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsUnitRatio>))]
        public ReturnValue GetBsUnitRatio(int locationID)
        {
            DiagnosticService diagService = new DiagnosticService();
            // locationID is forwarded unchanged, and List<BsUnitRatio> is registered for the
            // result.
            return diagService.GetBsUnitRatio(locationID);
        }
        #endregion

        #region 查询代发药库存项目
        [WebMethod]
        [XmlInclude(typeof(ReturnValue))]
        public ReturnValue GetHuStores(int ItemID, int LocationID)
        {
            DiagnosticService diagService = new DiagnosticService();
            // ItemID and LocationID are forwarded in that order. The only type registered is
            // ReturnValue itself.
            return diagService.GetHuStores(ItemID, LocationID);
        }
        #endregion

        #region 获取 门诊发票 发票号
        /// <summary>
        /// 功能：获取 门诊发票 发票号
        /// </summary>
        /// <returns>包含发票号的值</returns>
        [WebMethod]
        [XmlInclude(typeof(ReturnValue))]
        public ReturnValue GetInvoiceNo()
        {
            DiagnosticService diagService = new DiagnosticService();
            // This takes no input, so the invoice number is produced entirely by the service.
            return diagService.GetInvoiceNo();
        }
        #endregion

        #region 查询付款方式
        /// <summary>
        /// 查询付款方式
        /// </summary>
        /// <returns>付款方式集合</returns>
        [WebMethod]
        [XmlInclude(typeof(List<BsPayWay>))]
        public ReturnValue GetBsPayWay()
        {
            DiagnosticService diagService = new DiagnosticService();
            // The payment-way list is fetched without a filter.
            return diagService.GetBsPayWay();
        }
        #endregion

        #region 门诊患者管理
        #region 获取文化程度信息
        [WebMethod]
        [XmlInclude(typeof(List<BsEduLevel>))]
        public ReturnValue GetBsEduLevel()
        {
            // This starts a run of parameterless dictionary lookups, each fetched in full on every
            // call.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsEduLevel();
        }
        #endregion

        #region 获取省份信息
        [WebMethod]
        [XmlInclude(typeof(List<BsAreaProvince>))]
        public ReturnValue GetBsAreaProvince()
        {
            // This calls DiagnosticService.GetBsAreaProvince, not the ClinicService province
            // lookup, though both register List<BsAreaProvince>.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsAreaProvince();
        }
        #endregion

        #region 通过省份ID获取市县信息
        [WebMethod]
        [XmlInclude(typeof(List<BsAreaRegion>))]
        public ReturnValue GetBsAreaRegion(Int32 provId)
        {
            // provId is forwarded unchanged, and List<BsAreaRegion> is registered for the result.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsAreaRegion(provId);
        }
        #endregion

        #region 通过市县ID获取区域信息
        [WebMethod]
        [XmlInclude(typeof(List<BsArea>))]
        public ReturnValue GetBsArea(Int32 regionId)
        {
            // regionId is forwarded unchanged, and List<BsArea> is registered for the result.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsArea(regionId);
        }
        #endregion

        #region 获取民族信息
        [WebMethod]
        [XmlInclude(typeof(List<BsNation>))]
        public ReturnValue GetBsNation()
        {
            // The nation list takes no arguments.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsNation();
        }
        #endregion

        #region 获取更多病史
        [WebMethod]
        [XmlInclude(typeof(List<BsDiseaseHistory>))]
        public ReturnValue GetBsDiseaseHistory()
        {
            // The disease-history list takes no arguments.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetBsDiseaseHistory();
        }
        #endregion

        #region 获取常用个性化医嘱
        [WebMethod]
        [XmlInclude(typeof(List<TmpEmr>))]
        public ReturnValue GetTmpEmr()
        {
            // TmpEmr entries are fetched with no filter.
            DiagnosticService diagService = new DiagnosticService();
            return diagService.GetTmpEmr();
        }
        #endregion

        #region 通过病人ID获取该病人的病史信息
        [WebMethod]
        [XmlInclude(typeof(List<BsPatDisease>))]
        public ReturnValue GetBsPatDisease(Int32 patientId)
        {
            DiagnosticService diagService = new DiagnosticService();
            // patientId alone selects the records, and List<BsPatDisease> is registered for the
            // result.
            return diagService.GetBsPatDisease(patientId);
        }
        #endregion

        #region 通过病人ID获取病人信息
        [WebMethod]
        [XmlInclude(typeof(List<BsPatient>))]
        public ReturnValue GetBsPatientById(Int32 patientId, Int32 locationId)
        {
            DiagnosticService diagService = new DiagnosticService();
            // Both the patient id and the location id are forwarded, in that order.
            return diagService.GetBsPatientById(patientId, locationId);
        }
        #endregion

        #region 保存患者信息
        [WebMethod]
        [XmlInclude(typeof(ReturnValue))]
        public ReturnValue SavePatientEx(BsPatient infoBsPatient, List<BsPatDisease> infoBsFamily)
        {
            DiagnosticService diagService = new DiagnosticService();
            // The patient and the BsPatDisease list go to the service together in a single call,
            // so how they are saved is decided there, not here.
            return diagService.SavePatientEx(infoBsPatient,infoBsFamily);
        }
        #endregion

        #region 更新患者头像
        /// <summary>
        /// 保存或更新病人头像
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <param name="photo">头像</param>
        /// <param name="isUpdate">是否更新</param>
        /// <returns>更新记录数</returns>
        [WebMethod]
        [XmlInclude(typeof(ReturnValue))]
        public ReturnValue SavePhoto(Int32 patientId, byte[] photo, Boolean isUpdate)
        {
            DiagnosticService diagService = new DiagnosticService();
            // photo travels as base64 text in the SOAP message, because XmlSerializer maps byte[]
            // to base64Binary. isUpdate is forwarded unchanged to the service.
            return diagService.SavePhoto(patientId, photo, isUpdate);
        }
        #endregion
        #endregion
    }
}
