using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 列表按属性名取值与删除
    /// </summary>
    internal static class OuChargeListExtension
    {
        /// <summary>
        /// 取每一项 propertyName 属性的值（字符串）
        /// </summary>
        public static IEnumerable<string> CopyTo(this IEnumerable list, string propertyName)
        {
            return list.Cast<object>().Select(t => Convert.ToString(t.GetType().GetProperty(propertyName).GetValue(t, null))).ToList();
        }

        /// <summary>
        /// 取每一项 propertyName 属性的值（转为 T）
        /// </summary>
        public static IEnumerable<T> CopyTo<T>(this IEnumerable list, string propertyName)
        {
            return list.Cast<object>().Select(t => (T)Convert.ChangeType(t.GetType().GetProperty(propertyName).GetValue(t, null), typeof(T))).ToList();
        }

        /// <summary>
        /// 删除 propertyName 属性的值（字符串）等于 value 的项
        /// </summary>
        public static void Remove<T>(this List<T> list, string propertyName, string value)
        {
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            list.RemoveAll(t => Convert.ToString(property.GetValue(t, null)) == value);
        }
    }

    /// <summary>
    /// 修改日志中的一条记录：表与记录 ID
    /// </summary>
    public class ModifyInLogObjectInfo
    {
        public ModifyInLogObjectInfo(string tableDefine, int id)
        {
            TableDefine = tableDefine;
            ID = id;
        }

        public string TableDefine { get; set; }

        public int ID { get; set; }
    }

    /// <summary>
    /// 日志中的表名
    /// </summary>
    public static class WelnoDorTableDefine
    {
        public const string OU_TOOTH_CHECK = "ToothCheck";
        public const string OU_TOOTH_XRAY = "ToothXRay";
        public const string OU_TOOTH_DIAGNOSE = "ToothDiagnose";
        public const string OU_TOOTH_COURES = "ToothCoures";
        public const string OU_TOOTH_TREATMENTPLAN = "ToothTreatmentPlan";
        public const string OU_TOOTH_MEDICALRECORDS = "ToothMedicalRecords";
        public const string OU_OUTPATIENTEMR_MAIN = "ToothEmr";
        public const string OU_INVOICE = "OuInvoice";
        public const string OU_INVOICE_DTL = "OuInvoiceDtl";
    }

    /// <summary>
    /// 就诊记录的打印与作废标记
    /// </summary>
    public enum HospitalInfoEnum
    {
        /// <summary>
        /// 已打印身份信息
        /// </summary>
        IdentifyPrinted = 1,
        /// <summary>
        /// 已打印医嘱
        /// </summary>
        OrderPrinted = 2,
        /// <summary>
        /// 已打印医嘱与收费单
        /// </summary>
        OrderAndChargePrinted = 4,
        /// <summary>
        /// 发票已作废
        /// </summary>
        InvoiceCanceled = 8,
        /// <summary>
        /// 医嘱已作废
        /// </summary>
        OrderCanceled = 16
    }

    /// <summary>
    /// 跟进类型
    /// </summary>
    public enum FollowPatientType
    {
        /// <summary>
        /// 牙科病历自动生成的跟进
        /// </summary>
        Dentistry = 7
    }

    /// <summary>
    /// 处理流程
    /// </summary>
    public enum HipProcessDefine
    {
        /// <summary>
        /// 门诊收费发药
        /// </summary>
        OuPayment = 1
    }

    /// <summary>
    /// 处理项目的来源
    /// </summary>
    public enum ItemTypes
    {
        /// <summary>
        /// 门诊发票明细
        /// </summary>
        OuInvoiceDtl = 1
    }

    /// <summary>
    /// 数据操作类型
    /// </summary>
    public enum ExecuteOperateType
    {
        Add,
        Update,
        Delete
    }

    /// <summary>
    /// 门诊发票号
    /// </summary>
    public class InvoNoHelper
    {
        public static readonly InvoNoHelper Instance = new InvoNoHelper();

        /// <summary>
        /// 取下一个发票号（序列 14）
        /// </summary>
        public string GetInvoNo()
        {
            return ServiceTaker.GetService<ICommonServices>().GenernateSequenceNo(14.ToString(), "");
        }
    }

    /// <summary>
    /// 按名称取服务（名称为服务接口名）
    /// </summary>
    public static class DispensingSrv
    {
        public static object Load(string interfaceName)
        {
            Type type = typeof(DispensingSrv).Assembly.GetTypes().First(t => t.IsClass && !t.IsAbstract && t.GetInterface(interfaceName) != null);
            return Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// 收费产生的处理明细
    /// </summary>
    public interface IInBasicFeeHospital
    {
        void SaveNewBlOpItems(uspHisOuPatientQry patient, int operId, object ouRecipe, object ouRecipeChin, List<OuRecipeDtl> lstOuRecipeDtl);
    }

    /// <summary>
    /// 收费产生的处理明细：保存诊疗计划中的处方明细
    /// </summary>
    public class InBasicFeeHospital : DBServiceBase, IInBasicFeeHospital
    {
        public void SaveNewBlOpItems(uspHisOuPatientQry patient, int operId, object ouRecipe, object ouRecipeChin, List<OuRecipeDtl> lstOuRecipeDtl)
        {
            lstOuRecipeDtl.ForEach(t => t.IsModify = true);
            Save(lstOuRecipeDtl, false);
        }
    }

    /// <summary>
    /// 诊疗计划的处方
    /// </summary>
    public static class BsRefundService
    {
        /// <summary>
        /// 取诊疗计划中要保存的处方与处方明细
        /// </summary>
        public static void BSForeachRecipeDtlRefund(PMTreatmentPlan plan, uspHisOuPatientQry patient, int operId, out List<OuRecipe> lstOuRecipe, out List<OuRecipeDtl> lstOuRecipeDtl)
        {
            lstOuRecipe = plan.RecipeList ?? new List<OuRecipe>();
            lstOuRecipeDtl = plan.RecipeDtlList ?? new List<OuRecipeDtl>();
            lstOuRecipe.ForEach(t => { t.MzRegId = patient.ID; t.PatId = patient.PatId; });
        }
    }

    /// <summary>
    /// 执行带 {0}、{1} … 位置的语句，各值作为参数传入
    /// </summary>
    public class OracleDBSplitHelper
    {
        public static readonly OracleDBSplitHelper Instance = new OracleDBSplitHelper();

        public int ExecuteNonQuery(string sql, params object[] values)
        {
            ISqlHelper helper = new DBServiceBase().DataRepository.SqlHelper;
            for (int i = 0; i < values.Length; i++)
                helper.AddParameter("p" + i, values[i]);
            return helper.ExecuteNonQuery(Regex.Replace(sql, @"\{(\d+)\}", ":p$1"), helper.Parameters);
        }
    }

    /// <summary>
    /// 取远程服务对象（服务端在本进程中创建）
    /// </summary>
    public class RemotingService
    {
        public TInterface GetRemoteObject<TService, TInterface>(string assemblyName) where TService : TInterface, new()
        {
            return new TService();
        }
    }

    /// <summary>
    /// 单据修改日志
    /// </summary>
    public interface IRemoteVersionService
    {
        void ModifyRecordInLogCtrl(List<List<ReceiptsDataModifyLog>> lstLogs, List<BaseModel> lstModels, ExecuteOperateType operateType);
    }

    /// <summary>
    /// 单据修改日志：保存日志，并按操作类型保存或删除对应记录
    /// </summary>
    public class RemoteVersionService : DBServiceBase, IRemoteVersionService
    {
        public void ModifyRecordInLogCtrl(List<List<ReceiptsDataModifyLog>> lstLogs, List<BaseModel> lstModels, ExecuteOperateType operateType)
        {
            lstLogs.ForEach(t => Save(t, false));
            if (operateType == ExecuteOperateType.Delete)
                lstModels.ForEach(t => Delete(t));
            else
                lstModels.ForEach(t => Save(t));
        }
    }

    /// <summary>
    /// 收费中新增项目的执行科室处理
    /// </summary>
    public class DistributeLocationNeedOutInputHandleCtrl
    {
        /// <summary>
        /// 新增项目的执行科室（未指定时为开单科室）
        /// </summary>
        public List<int> GetDistributeLocationNeedOutInputHandle(List<OuInvoiceDtl> lstCharge, DBServiceBase service)
        {
            return lstCharge.Select(t => t.ExecLocId > 0 ? t.ExecLocId : t.LocationId).Distinct().ToList();
        }

        /// <summary>
        /// 保存新增项目，未指定执行科室的取第一个执行科室
        /// </summary>
        public void CreateCheckApply(List<int> lstLocation, List<OuInvoiceDtl> lstCharge, DBServiceBase service)
        {
            lstCharge.ForEach(t =>
            {
                if (t.ExecLocId == 0)
                    t.ExecLocId = lstLocation.FirstOrDefault();
                service.Save(t);
            });
        }

        /// <summary>
        /// 保存就诊记录的收费状态
        /// </summary>
        public void CompleteCheckApply(OuHosInfo ouhos, bool nextSchedule, DBServiceBase service)
        {
            ouhos.IsModify = true;
            service.Save(ouhos);
        }
    }
}

namespace AlneDor.Services.OuSystem.Libraries.Common
{
    /// <summary>
    /// 库存批次数量的恢复
    /// </summary>
    public class HuStoreLogHelper
    {
        readonly DBServiceBase service;

        public HuStoreLogHelper(DBServiceBase service)
        {
            this.service = service;
        }

        /// <summary>
        /// 把数量加回库存批次
        /// </summary>
        public void ResetStore(int storeId, double qty)
        {
            HuStores store = service.GetModelByID<HuStores>(storeId);
            if (store == null)
                return;
            store.StoreQty = store.StoreQty + qty;
            store.IsModify = true;
            service.Update(store);
        }
    }
}
