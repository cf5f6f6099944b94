/*
 * Exports database tables page by page as text for a backup. StartBackUp runs four groups of calls
 * in a fixed order, and each group calls BuilderMethod once per entity type with a progress label
 * and a page size. BuilderMethod counts the rows of that type and reports the label and count
 * through ICallBackUI. It then fetches successive pages with GetModelList and hands each page's
 * text to CallBackUIIncremental, so the caller decides where the text goes. IsStopBackup is read
 * between pages and lets another caller end the run early. ReadFileTempFile and CreateFileTempFile
 * read and append whole files.
 */
using System;
using System.IO;
using System.Text;
using AlneDor.IServices.GblSystem;
using AlneDor.Model;
using AlneDor.Services.GblSystem;
using AlneDor.Model.Parameter;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.Utility;
using System.Linq.Dynamic.Core;

namespace AlneDor.Services.GblSystem
{
    public class BackupRestore : DBServiceBase, IBackupRestoreService
    {
        /// <summary>
        /// Called at the start of each entity type with its label and row count, and again with -1
        /// when that type has been fully paged.
        /// </summary>
        CallBackUIInit _ICallBackUI;

        /// <summary>
        /// Receives each page as its starting row offset together with the StringBuilder built by
        /// GetModelList.
        /// </summary>
        CallBackUIIncremental _CallBackUIIncremental;
        /// <summary>
        /// IO 读取实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="startIndex"></param>
        /// <param name="stopIndex"></param>
        /// <param name="where"></param>
        /// <param name="arr"></param>
        /// <returns></returns>
        public StringBuilder GetModelList<T>(int startIndex, int stopIndex, string where, params string[] arr) where T : class, new()
        {
            // startIndex is the number of rows skipped and stopIndex is the number taken, so a
            // call with 5000 and 5000 covers rows 5000 to 9999 counting from zero.
            IQueryable<T> q = null;
            // With no filter every row of T is paged; otherwise where is a Dynamic LINQ predicate
            // whose placeholders take their values from arr in order.
            if (string.IsNullOrEmpty(where))
                q = DataRepository.GetQueryable<T>().Skip<T>(startIndex).Take<T>(stopIndex).OrderBy("ID");
            else
                q = DataRepository.GetQueryable<T>().Where(where, arr).Skip<T>(startIndex).Take<T>(stopIndex).OrderBy("ID");
            StringBuilder str = new StringBuilder();
            // The type's full name and a colon come before the serialized page, naming the entity
            // type the text belongs to.
            str.AppendFormat("{0}:{1}", typeof(T).FullName, StringSerializeHelper.Serialize(q.ToList()));

            return str;
        }

        /// <summary>
        /// 回调函数 前台进度条
        /// </summary>
        public CallBackUIInit ICallBackUI
        {
            get { return _ICallBackUI; }
            set { _ICallBackUI = value; }
        }

        /// <summary>
        /// When this is null, pages are still read from the database but their text is dropped.
        /// </summary>
        public CallBackUIIncremental CallBackUIIncremental
        {
            get { return _CallBackUIIncremental; }
            set { _CallBackUIIncremental = value; }
        }
        /// <summary>
        /// 构建实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="info"></param>
        /// <param name="fileTempName"></param>
        /// <param name="intIndex"></param>
        private void BuilderMethod<T>(string info, string fileTempName, int intIndex) where T : class, new()
        {
            // Checked before counting, so once a stop is requested each remaining type returns at
            // once without querying the database.
            if (IsStopBackup) return;
            // The count is taken once, so rows added while paging are not reached; with zero rows
            // no page is read but both progress calls still happen.
            var count = DataRepository.GetQueryable<T>().Count();
            if (ICallBackUI != null) ICallBackUI(info, count);
            // intIndex is the page size and must be positive or i never advances; with 12000 rows
            // and a size of 5000 the loop reads pages at 0, 5000 and 10000, the last holding 2000
            // rows.
            for (int i = 0; i < count; i = i + intIndex)
            {
                // A stop seen here ends the type after the current page and skips the closing -1
                // report.
                if (IsStopBackup) return;
                var sb = GetModelList<T>(i, intIndex, string.Empty);
                if (CallBackUIIncremental != null) CallBackUIIncremental(i, sb);
            }
            // -1 marks this type as finished.
            if (ICallBackUI != null) ICallBackUI(info, -1);
        }
        private void CreateFileTempFile(string fileName, string content, params string[] strs)
        {
            // The true argument opens the file for appending and creates it when absent, so
            // repeated calls add to the same file.
            using (StreamWriter writer = new StreamWriter(fileName, true))
            {
                // content is a composite format string whose numbered placeholders are filled from
                // strs in order; a placeholder index beyond strs makes string.Format throw.
                writer.Write(string.Format(content, strs));
                writer.Close();
            }
        }
        /// <summary>
        /// 读取备份数据包
        /// </summary>
        /// <param name="fileName"></param>
        private StringBuilder ReadFileTempFile(string fileName)
        {
            StringBuilder content = new StringBuilder();
            // The true argument lets the reader choose the encoding from a byte order mark at the
            // start of the file.
            using (StreamReader cin = new StreamReader(fileName, true))
            {
                // The whole file is read into memory in one call.
                content.Append(cin.ReadToEnd());
                cin.Close();
            }
            return content;
        }

        /// <summary>
        /// 开始备份
        /// </summary>
        /// <param name="pathTempName"></param>
        public StringBuilder StartBackUp(string pathTempName)
        {
            // The groups run one after another, so callbacks arrive in this order and a stop
            // request also skips every later group.
            BuilderPatientOuHosInfo(pathTempName);
            BuilderRecipeInvoiceEmr(pathTempName);
            BuilderHu(pathTempName);
            BuilderRM(pathTempName);
            // Page text is delivered only through CallBackUIIncremental; the builder returned here
            // is new and empty.
            return new StringBuilder();
        }


        /// <summary>
        /// 构建病人 挂号
        /// </summary>
        /// <param name="fileTempName"></param>
        private void BuilderPatientOuHosInfo(string fileTempName)
        {
            // The last argument is the page size; photos are read 10 rows at a time, other patient
            // types in pages of 1000 or 5000.
            BuilderMethod<BsPatient>("病人信息", fileTempName, 5000);
            BuilderMethod<OuHosInfo>("挂号信息", fileTempName, 5000);
            BuilderMethod<BsRegTimeSpan>("周计划", fileTempName, 1000);
            BuilderMethod<FollowPatient>("随诊", fileTempName, 1000);
            BuilderMethod<BsPatientPhoto>("照片", fileTempName, 10);

        }
        /// <summary>
        /// 构建响应处方 发票 病历
        /// </summary>
        /// <param name="fileTempName"></param>
        private void BuilderRecipeInvoiceEmr(string fileTempName)
        {
            BuilderMethod<OuRecipe>("处方", fileTempName, 5000);
            BuilderMethod<OuRecipeDtl>("处方明细", fileTempName, 5000);
            BuilderMethod<OuInvoice>("发票", fileTempName, 5000);
            BuilderMethod<OuInvoiceDtl>("发票明细", fileTempName, 5000);
            // Invoice sums and payment types use the largest pages in the run, 10000 rows.
            BuilderMethod<OuInvoiceInvItemSum>("发票汇总", fileTempName, 10000);
            BuilderMethod<OuInvoicePay>("支付方式", fileTempName, 10000);
            BuilderMethod<ToothCaseContent>("病历字典", fileTempName, 1000);
            BuilderMethod<ToothCaseContentType>("病历字典类别", fileTempName, 1000);
            BuilderMethod<ToothCaseHistory>("病历", fileTempName, 5000);
            BuilderMethod<ToothCaseHistoryType>("病历模板", fileTempName, 1000);
            BuilderMethod<ToothCheck>("病历检查", fileTempName, 1000);
            BuilderMethod<ToothCoures>("病历治疗", fileTempName, 1000);
            BuilderMethod<ToothDiagnose>("病历诊断", fileTempName, 1000);
            BuilderMethod<ToothEmr>("病历内容", fileTempName, 1000);
            BuilderMethod<ToothTreatmentPlan>("治疗计划", fileTempName, 1000);
            BuilderMethod<ToothImage>("病历图片", fileTempName, 1000);
            BuilderMethod<ToothXRay>("X线", fileTempName, 1000);
        }

        private void BuilderHu(string fileTempName)
        {
            // Every type in this group uses pages of 5000 rows.
            BuilderMethod<HuAdjust>("药库调价表", fileTempName, 5000);
            BuilderMethod<HuAdjustDtl>("药库调价表(明细表)", fileTempName, 5000);
            BuilderMethod<HuAdjustPlan>("药库调价计划表", fileTempName, 5000);
            BuilderMethod<HuAdjustPlanDtl>("药库调价计划表(明细表)", fileTempName, 5000);
            BuilderMethod<HuBack>("药库退药单(退回公司)", fileTempName, 5000);
            BuilderMethod<HuBackDtl>("药库退药单明细(退回公司)", fileTempName, 5000);
            BuilderMethod<HuCheck>("药库盘点单", fileTempName, 5000);
            BuilderMethod<HuCheckDtl>("药库盘点单明细", fileTempName, 5000);
            BuilderMethod<HuCheckSum>("药库盘点汇总表", fileTempName, 5000);
            BuilderMethod<HuLose>("药库报损单", fileTempName, 5000);
            BuilderMethod<HuLoseDtl>("药库报损单明细", fileTempName, 5000);
            BuilderMethod<HuOtherIn>("药库其他入库单", fileTempName, 5000);
            BuilderMethod<HuOtherInDtl>("药库其他入库单明细", fileTempName, 5000);
            BuilderMethod<HuOtherOut>("药库其他出库单", fileTempName, 5000);
            BuilderMethod<HuOtherOutDtl>("药库其他出库单明细", fileTempName, 5000);
            BuilderMethod<HuOut>("药库出库单(对应药房领药)", fileTempName, 5000);
            BuilderMethod<HuOutDtl>("药库出库单明细", fileTempName, 5000);
            BuilderMethod<HuPk>("药库盘亏单", fileTempName, 5000);
            BuilderMethod<HuPkDtl>("药库盘亏明细", fileTempName, 5000);
            BuilderMethod<HuPy>("药库", fileTempName, 5000);
            BuilderMethod<HuPydtl>("药库盘盈单", fileTempName, 5000);
            BuilderMethod<HuSplit>("药库盘盈明细", fileTempName, 5000);
            BuilderMethod<HuSplitIn>("药库药品分装（原料）", fileTempName, 5000);
            BuilderMethod<HuSplitOut>("药库药品分装（产出）", fileTempName, 5000);
            BuilderMethod<HuStock>("药库入库单", fileTempName, 5000);
            BuilderMethod<HuStockDtl>("药库入库单明细", fileTempName, 5000);
            BuilderMethod<HuStockReq>("药库采购申请单", fileTempName, 5000);
            BuilderMethod<HuStockReqdtl>("药库采购申请单明细", fileTempName, 5000);
            BuilderMethod<HuStoreLog>("药库进出库日志", fileTempName, 5000);
            BuilderMethod<HuStores>("药库药品库存表", fileTempName, 5000);
            BuilderMethod<HuVoucher>("药库发票", fileTempName, 5000);
            BuilderMethod<HuVoucherDtl>("药库发票明细", fileTempName, 5000);
        }

        private void BuilderRM(string fileTempName)
        {
            // Every type in this group uses pages of 5000 rows except RmKsBack, which uses 1000.
            BuilderMethod<RmAdjust>("药房调价", fileTempName, 5000);
            BuilderMethod<RmAdjustDtl>("药房调价明细", fileTempName, 5000);
            BuilderMethod<RmAppDrug>("药房领药申请", fileTempName, 5000);
            BuilderMethod<RmAppDrugDtl>("药房领药申请明细", fileTempName, 5000);
            BuilderMethod<RmApplback>("药房退药申请", fileTempName, 5000);
            BuilderMethod<RmApplbackDtl>("药房退药申请明细", fileTempName, 5000);
            BuilderMethod<RmBack>("药房退药", fileTempName, 5000);
            BuilderMethod<RmBackDetail>("药房退药明细", fileTempName, 5000);
            BuilderMethod<RmCheck>("药房盘点", fileTempName, 5000);
            BuilderMethod<RmCheckDtl>("药房盘点明细", fileTempName, 5000);
            BuilderMethod<RmCheckGroupDtl>("药房分组盘点明细", fileTempName, 5000);
            BuilderMethod<RmCheckSum>("药房盘点汇总", fileTempName, 5000);
            BuilderMethod<RmGroupPrintNum>("药房分组打印数", fileTempName, 5000);
            BuilderMethod<RmKOutDtl>("科室领药明细", fileTempName, 5000);
            BuilderMethod<RmKsBack>("科室退药申请", fileTempName, 1000);
            BuilderMethod<RmKsBackDtl>("科室图退药申请明细", fileTempName, 5000);
            BuilderMethod<RmKsOut>("科室领药单", fileTempName, 5000);
            BuilderMethod<RmLose>("药房报损单", fileTempName, 5000);
            BuilderMethod<RmLoseDtl>("药房报损单明细", fileTempName, 5000);
            BuilderMethod<RmMove>("药房调拨单", fileTempName, 5000);
            BuilderMethod<RmMoveDtl>("药房调拨单明细", fileTempName, 5000);
            BuilderMethod<RmOtherIn>("药房其他入房单", fileTempName, 5000);
            BuilderMethod<RmOtherInDtl>("药房其他入房单明细", fileTempName, 5000);
            BuilderMethod<RmOut>("门诊发药单", fileTempName, 5000);
            BuilderMethod<RmOutDtl>("门诊发药单明细", fileTempName, 5000);
            BuilderMethod<RmOutOth>("药房其它发药", fileTempName, 5000);
            BuilderMethod<RmOutOthDtl>("药房其它发药明细", fileTempName, 5000);
            BuilderMethod<RmPk>("药房盘亏单", fileTempName, 5000);
            BuilderMethod<RmPkDtl>("药房盘亏单明细", fileTempName, 5000);
            BuilderMethod<RmPy>("药房盘盈单", fileTempName, 5000);
            BuilderMethod<RmPyDtl>("药房盘盈单明细", fileTempName, 5000);
            BuilderMethod<RmSending>("药房单据锁定情况", fileTempName, 5000);
            BuilderMethod<RmSplit>("药房药品分装", fileTempName, 5000);
            BuilderMethod<RmSplitIn>("药房药品分装（原料）", fileTempName, 5000);
            BuilderMethod<RmSplitOut>("药房药品分装（产出）", fileTempName, 5000);
            BuilderMethod<RmStoreLog>("药房出入明细", fileTempName, 5000);
            BuilderMethod<Rmstores>("药房库存明细", fileTempName, 5000);
            BuilderMethod<RmUnderline>("药房设置", fileTempName, 5000);
            BuilderMethod<RmZyBack>("住院病人退药单", fileTempName, 5000);
            BuilderMethod<RmZyBackDtl>("住院病人退药单明细", fileTempName, 5000);
            BuilderMethod<RmZyOut>("药房住院发药", fileTempName, 5000);
            BuilderMethod<RmZyOutDtl>("药房住院发药明细", fileTempName, 5000);
        }

        /// <summary>
        /// Set to true from outside to stop a running backup; nothing here clears it, so it must be
        /// reset before the next StartBackUp or that run exports nothing.
        /// </summary>
        public bool IsStopBackup { get; set; }
        public bool IsStopReduction { get; set; }
    }
}
