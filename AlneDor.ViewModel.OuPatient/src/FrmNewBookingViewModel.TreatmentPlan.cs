/*
 * Turns the booking form's edited recipe details into one save request, and also prints a guide
 * sheet, handles the choice of a stopped adviser and queries VIP items in the background.
 * DealTreatmentPlan compares the edited rows in UspOuRecipeDtlList with the loaded OuRecipeList,
 * OuRecipeDtlList and TjSummaryList. It collects what to add, update and delete in a
 * PMTreatmentPlan and changes none of those lists itself. PrintGuideTips reads the same edited
 * list. SelectionAdviserChanged replaces Ouhosinfo. GetVIPItemList runs on a worker thread under a
 * static lock and sends its messages back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit.Telerik.Windows.Controls;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        // 锁对象，当资源处于写入模式时，其他线程写入需要等待本次写入结束之后才能继续写入  
        static Object _thisLock = new Object();
        private static FrmNewBookingViewModel _instance = null;

        /// <summary>
        /// One adviser row of AdviserList. SelectionAdviserChanged reads IsStop to reject a stopped
        /// adviser, and uses BookTotal, then SortNO, to choose the replacement.
        /// </summary>
        [Serializable]
        /// <summary>
        /// 医生列表
        /// </summary>
        public class uspAdviserQry
        {
            private int _iD = 0;
            /// <summary>
            /// 编号
            /// </summary>
            public int ID
            {
                get { return _iD; }
                set { _iD = value; }
            }
            private string _name = "";
            /// <summary>
            /// 名称
            /// </summary>
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }
            private string _details = "";
            /// <summary>
            /// 职称
            /// </summary>
            public string Details
            {
                get { return _details; }
                set { _details = value; }
            }

            private int _adviserId = 0;
            /// <summary>
            /// 顾问编号
            /// </summary>
            public int AdviserId
            {
                get { return _adviserId; }
                set { _adviserId = value; }
            }

            /// <summary>
            /// Stays DateTime.MinValue until set, and is shown as yyyy-MM-dd in the stopped-adviser
            /// message.
            /// </summary>
            private DateTime _scheduleDate = System.DateTime.MinValue;
            /// <summary>
            /// 排班日期
            /// </summary>
            public DateTime ScheduleDate
            {
                get { return _scheduleDate; }
                set { _scheduleDate = value; }
            }
            private int _sortNO = 0;
            /// <summary>
            /// 排序
            /// </summary>
            public int SortNO
            {
                get { return _sortNO; }
                set { _sortNO = value; }
            }
            /// <summary>
            /// The primary sort key when a replacement adviser is chosen, so the adviser with the
            /// fewest bookings wins.
            /// </summary>
            private int _bookTotal = 0;
            /// <summary>
            /// 预约次数
            /// </summary>
            public int BookTotal
            {
                get { return _bookTotal; }
                set { _bookTotal = value; }
            }
            private DateTime _bookLastTime = System.DateTime.MinValue;
            /// <summary>
            /// 最后预约时间
            /// </summary>
            public DateTime BookLastTime
            {
                get { return _bookLastTime; }
                set { _bookLastTime = value; }
            }
            private bool _isStop = false;
            /// <summary>
            /// 是否停班
            /// </summary>
            public bool IsStop
            {
                get { return _isStop; }
                set { _isStop = value; }
            }
        }

        /// <summary>
        /// For each recipe type 1 to 3, decides which recipes and detail rows to save or delete by
        /// comparing the edited rows with the loaded ones. Type 3 also gets summaries and item
        /// records. The returned plan only describes the changes, and the caller is left to submit
        /// it.
        /// </summary>
        private PMTreatmentPlan DealTreatmentPlan()
        {
            // 诊疗方案
            PMTreatmentPlan pm = new PMTreatmentPlan();
            // Only types 1, 2 and 3 are visited, so rows with any other LsRepType are neither
            // saved nor deleted here.
            for (int i = 1; i <= 3; i++)
            {
                // 明细
                List<UspOuRecipeDtl> details = UspOuRecipeDtlList.Where(t => t.LsRepType == i).ToList();
                // ToList never returns null, so the Count test alone picks between keeping or
                // creating a recipe and deleting the type's recipes.
                if (details != null && details.Count > 0)
                {
                    // Only the first loaded recipe of this type is reused. It is marked modified
                    // and stamped with the current user's location, doctor and hospital.
                    OuRecipe recipe = OuRecipeList.Where(t => t.LsRepType == i).ToList().FirstOrDefault();
                    // 处方
                    if (recipe != null)
                    {
                        recipe.IsModify = true;
                        recipe.LocationId = UserProfiles.LocationID;
                        recipe.DoctorId = UserProfiles.DoctorID;
                        recipe.HospitalID = UserProfiles.HospitalID;
                        pm.RecipeList.Add(recipe);
                    }
                    else
                    {
                        // A type with details but no loaded recipe gets a new, unsaved recipe that
                        // is not priority.
                        OuRecipe addRecipe = new OuRecipe();
                        addRecipe.IsPriority = false;
                        addRecipe.LsRepType = i;
                        addRecipe.IsModify = true;
                        addRecipe.LocationId = UserProfiles.LocationID;
                        addRecipe.DoctorId = UserProfiles.DoctorID;
                        addRecipe.HospitalID = UserProfiles.HospitalID;
                        pm.RecipeList.Add(addRecipe);
                    }
                }
                else
                {
                    // No edited details remain for this type, so every loaded recipe of the type
                    // is queued for deletion. A recipe with ID 0 or less was never stored and is
                    // skipped.
                    foreach (OuRecipe rp in OuRecipeList)
                    {
                        if (rp.LsRepType == i)
                        {
                            // 删除上面所有的处方
                            if (rp.ID > 0)
                                pm.DelRecipeIDs.Add(rp.ID);
                        }
                    }
                }
                // Rows with both RecipeDtlId and RecipeId positive are the stored details still
                // kept on the form. Every loaded detail is measured against them by ID.
                List<UspOuRecipeDtl> delModels = details.Where(t => t.RecipeDtlId > 0 && t.RecipeId > 0).ToList();
                List<OuRecipeDtl> dbdetails = OuRecipeDtlList.Where(t => t.LsRepType == i).ToList();
                // 做差
                if (delModels.Count > 0 && dbdetails.Count > 0)
                {
                    // A loaded detail whose ID is not among the kept rows is deleted, unless it is
                    // attached or already charged. Example: loaded IDs 5, 6 and 7 with only 5 kept
                    // queues 6 and 7, minus any with IsAttach or IsCharged.
                    foreach (OuRecipeDtl item in dbdetails)
                    {
                        // 数据库存在的
                        if (!delModels.Any(t => t.ID == item.ID))
                        {
                            if (!item.IsAttach && !item.IsCharged)
                                pm.DelRecipeDtlIDAndItemID.Add(new KeyValuePair<int, int>(item.ID, item.ItemId));
                        }
                    }
                }
                else if (delModels.Count <= 0 && dbdetails.Count > 0)
                {
                    // With no stored row kept, every loaded detail of the type is queued for
                    // deletion, whatever its IsAttach or IsCharged flags are.
                    foreach (OuRecipeDtl item in dbdetails)
                    {
                        pm.DelRecipeDtlIDAndItemID.Add(new KeyValuePair<int, int>(item.ID, item.ItemId));
                    }
                }

                // Only rows flagged CanModify are converted and sent. They get location and doctor
                // stamps but no hospital.
                List<UspOuRecipeDtl> updateOrAdd = details.Where(t => t.CanModify).ToList();
                // 明细
                foreach (UspOuRecipeDtl item in updateOrAdd)
                {
                    OuRecipeDtl detail = SetOuRecipeDtl(item, i);
                    detail.LocationId = UserProfiles.LocationID;
                    detail.DoctorId = UserProfiles.DoctorID;
                    pm.RecipeDtlList .Add(detail);
                }

                // Type 3 rows also drive the TjSummary rows and the TjItemRecord rows.
                if (i == 3)
                {
                    // 适应促癌网增加体检老师医嘱开立体检老师在体检小结病区自动内容中自动生成结论
                    if (details != null && details.Count > 0)
                    {
                        // Each entry is compared as text with TjLocationID.ToString() and parsed
                        // back with int.Parse, so each entry must be integer text.
                        List<string> nos = details.ToList().CopyTo<UspOuRecipeDtl>("TjLocationID").Distinct().ToList();
                        // A stored summary whose location no longer appears among the type 3
                        // details is queued for deletion.
                        foreach (TjSummary item in TjSummaryList)
                        {
                            if (!nos.Contains(item.TjLocationID.ToString()))
                            {
                                // 删除
                                if (item.ID > 0)
                                    pm.DelTjSummaryIDs.Add(item.ID);
                            }
                        }
                        foreach (string item in nos)
                        {
                            // A location with no summary yet gets a new one. If the cached
                            // location has IsAutoSummary, the summary is finished at once with
                            // GuideTips as text and the current time. A location missing from the
                            // cache gets a blank summary.
                            if (!TjSummaryList.Any(t => t.TjLocationID == int.Parse(item)))
                            {
                                // 重新添加
                                TjSummary add = new TjSummary();
                                add.TjLocationID = int.Parse(item);
                                BsTjLocation t = UtilsLocCache.GetCacheByID<BsTjLocation>(add.TjLocationID);
                                if (t != null)
                                {
                                    if (t.IsAutoSummary)
                                    {
                                        add.IsOver = true;
                                        add.Summary = t.GuideTips;
                                        add.OperTime = System.DateTime.Now;
                                    }
                                }
                                pm.TjSummaryList.Add(add);
                            }
                        }
                    }
                    else
                    {
                        // 删除所有
                        if (TjSummaryList != null && TjSummaryList.Count > 0)
                        {
                            // With no type 3 details left, every stored summary is queued for
                            // deletion.
                            foreach (TjSummary item in TjSummaryList)
                            {
                                // 删除
                                if (item.ID > 0)
                                    pm.DelTjSummaryIDs.Add(item.ID);
                            }
                        }
                    }

                    // 体检站点明细单
                    List<UspOuRecipeDtl> tjItems = updateOrAdd.FindAll(t => t.RecipeDtlId <= 0 && !(t.RecipeId > 0));
                    // Only rows new in this edit, with neither a detail ID nor a recipe ID, get
                    // item records, so stored rows are not regenerated. Example: code X at
                    // location 2 with three matching group rows yields four records.
                    foreach (UspOuRecipeDtl checkItem in tjItems)
                    {
                        List<BsTjGroup> temps = BsTjGroupList.FindAll(
                                t => t.TjLocationID == checkItem.TjLocationID && t.GroupItemCode == checkItem.Code
                            );
                        // One group record is written for the chosen item itself. Then one child
                        // record follows for each item in the matching group at the same location,
                        // each taking its default result from the cache (none for an item missing
                        // from the cache, as the guide print allows).
                        TjItemRecord tr = new TjItemRecord();
                        tr.GroupItemCode = checkItem.Code;
                        tr.IsGroup = true;
                        tr.TjItemCode = checkItem.Code;
                        tr.TjLocationID = checkItem.TjLocationID;
                        // The null-conditional leaves TjResult null when the code is not in the
                        // cache.
                        tr.TjResult = UtilsLocCache.GetCacheEntity<BsTjItem>(o => o.Code == checkItem.Code)?.DefaultResult;
                        tr.ItemId = checkItem.ItemID;
                        pm.TjRecordList.Add(tr);
                        foreach (BsTjGroup item in temps)
                        {
                            TjItemRecord trTemp = new TjItemRecord();
                            trTemp.GroupItemCode = checkItem.Code;
                            trTemp.IsGroup = false;
                            trTemp.TjItemCode = item.TjItemCode;
                            trTemp.TjLocationID = checkItem.TjLocationID;
                            trTemp.TjResult = UtilsLocCache.GetCacheEntity<BsTjItem>(o => o.Code == item.TjItemCode)?.DefaultResult;
                            // Child records carry the chosen item's ItemID, not an ID of their own
                            // item.
                            trTemp.ItemId = checkItem.ItemID;
                            pm.TjRecordList.Add(trTemp);
                        }
                    }
                }
            }
            return pm;
        }


        /// <summary>
        /// Prints every type 3 row in the edited list, whether or not it is modifiable, with that
        /// item's guide tips and order from the cache. Nothing is printed when the list is null or
        /// empty or has no type 3 rows.
        /// </summary>
        private void PrintGuideTips()
        {
                if (UspOuRecipeDtlList != null && UspOuRecipeDtlList.Count > 0)
                {
                    var dtls = UspOuRecipeDtlList.Where(t => t.LsRepType == 3);
                    List<PrintGuideTips> list = new List<PrintGuideTips>();
                    foreach (var item in dtls)
                    {
                        var bsTj = UtilsLocCache.GetCacheEntity<BsTjItem>(o => o.Code == item.Code);
                        PrintGuideTips t = new PrintGuideTips();
                        t.TJItemName = item.Name;
                        t.TJLocationName = item.TjLocationName;
                        // An item missing from the cache prints a single space as its tips and
                        // sorts with order 0.
                        t.GuideTips = bsTj != null ? bsTj.GuideTips : " ";
                        t.OrderBy = bsTj != null ? bsTj.OrderBy : 0;
                        list.Add(t);
                    }
                    if (list.Count > 0)
                    {
                        List<Microsoft.Reporting.WinForms.ReportParameter> param = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                        param.Add(new Microsoft.Reporting.WinForms.ReportParameter("LocationName", UserProfiles.LocationName));
                        param.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatientName", BsPatientInfo.Name));
                        // Age gets the suffix 岁. Sex M maps to 男, F to 女, and any other value to
                        // 未填.
                        param.Add(new Microsoft.Reporting.WinForms.ReportParameter("Age", string.Concat(BsPatientInfo.Age.ToString(), "岁")));
                        param.Add(new Microsoft.Reporting.WinForms.ReportParameter("Sex", BsPatientInfo.Sex == "M" ? "男" : 
                            BsPatientInfo.Sex == "F" ? "女" : "未填"));
                        param.Add(new Microsoft.Reporting.WinForms.ReportParameter("CardNo", BsPatientInfo.CardNo));
                        // The date uses RegTime once it is set, otherwise the stored PRERegTime.
                        // Both are formatted as yyyy-MM-dd.
                        param.Add(new Microsoft.Reporting.WinForms.ReportParameter("TJDate",
                            Ouhosinfo.RegTime == System.DateTime.MinValue ? Ouhosinfo.PRERegTime.ToString("yyyy-MM-dd") : Ouhosinfo.RegTime.ToString("yyyy-MM-dd")
                            ));
                        ReportHelper.PrintPreview("TJGuideTips", list, param);
                    }
                }
        }

        /// <summary>
        /// 选择顾问改变
        /// </summary>
        /// <param name="param"></param>
        private void SelectionAdviserChanged(object param)
        {
            // Any other parameter type, and any adviser who is not stopped, leaves Ouhosinfo
            // unchanged.
            if (param is uspAdviserQry)
            {
                var selectedAdviser = param as uspAdviserQry;
                if (selectedAdviser.IsStop)
                {
                    FrmMessageRemind.Show(string.Format("【{0}】顾问【{1}】停班，请选择其他顾问！", selectedAdviser.Name, selectedAdviser.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                    // The command is detached while Ouhosinfo is replaced, and reattached in
                    // finally even if the replacement throws.
                    SelectionAdviserChangedCommand = null;
                    try
                    {


                        var workingAdvisers = AdviserList.Where(t => !t.IsStop).ToList();

                        // Picks the working adviser with the fewest bookings, with ties going to
                        // the lowest SortNO. Example: A(3 bookings, sort 1) and B(3, sort 0) gives
                        // B. With no working adviser the ID becomes 0.
                        Ouhosinfo.AdviserID = workingAdvisers.Count > 0 ? workingAdvisers.OrderBy(t => t.BookTotal).ThenBy(t => t.SortNO).FirstOrDefault().AdviserId : 0;

                        // The deep copy makes Ouhosinfo a new object, so its setter receives a
                        // different reference than before.
                        Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                    }
                    finally
                    {
                        SelectionAdviserChangedCommand = new ViewModelCommand(o => SelectionAdviserChanged(o));
                    }
                }
            }
        }

        /// <summary>
        /// 获取客户是否为钻石会员客户是否可使用能量石
        /// </summary>
        /// <param name="vipcardID">客户ID</param>
        /// <returns></returns>
        private void GetVIPItemList(int vipcardID)
        {
            // The helper is initialized on the calling thread before the worker task uses
            // UIDispatcher and CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();
            // The task is neither awaited nor returned, so the method returns at once. The static
            // lock runs calls one at a time across all instances.
            Task task = Task.Factory.StartNew(() =>
            {
                lock (_thisLock)
                {
                    DispatcherHelper.UIDispatcher.Wait();
                    using (ProgressDialog pd = ProgressDialog.CreateInstance())
                    {
                        try
                        {
                            // Queries with the card ID, the current location and IsTh false. A
                            // successful result is not used further here.
                            var result = new Utilities.ConvertClientAPIResult(OuInvoiceApiUrl.uspVIPItemProductQry, new { VIPCardID = vipcardID, LocationID = UserProfiles.LocationID, IsTh = false }).Result;
                            // The progress dialog is closed before any message is shown, both on
                            // this path and on the exception path.
                            pd.Close();
                            if (result.State)
                            {
                            }
                            else
                            {
                                // A failed result's message is shown on the UI thread rather than
                                // this worker thread.
                                DispatcherHelper.CheckBeginInvokeOnUI(() => FrmMessageBox.ShowDialog(result.Message, "系统提示"));
                            }
                        }
                        catch (Exception ex)
                        {
                            pd.Close();
                            // The failure is logged and also shown to the user, on the UI thread (a
                            // window made on this worker thread would throw). The exception does not
                            // leave the task.
                            DebugLogger.RecordLog("获取客户是否为钻石会员客户是否可使用能量石 uspVIPItemProductQry：" + ex.Message);
                            DispatcherHelper.CheckBeginInvokeOnUI(() => FrmMessageBox.ShowDialog("系统提示：\n" + ex.Message, "系统提示"));
                        }
                    }
                }
            });
        }
    }
}
