/*
 * Drives an outpatient order-execution screen: it holds a current patient, loads that patient's
 * order detail rows into RecipeExecuteDtl on a background task, and lets the user complete or
 * un-complete, delete, print, schedule and save those rows. The patient arrives through
 * event-aggregator messages wired in SubscribeInit, which runs in the constructor and again on the
 * first load after an unload. The CurrentPatient and IsOpened setters take or release a
 * per-patient key lock stored under the patient's PatId with the user ID as value, and set
 * IsInModify. Completing or cancelling updates a BsExecutiveorder found by parsing the row's
 * TypeTokenCode, then the matching OuRecipeDtl and any non-group TjItemRecord rows. The grid row
 * is then patched and the collection is swapped for a deep clone. Edit actions return early unless
 * IsCanModify grants the edit right.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 医生站——医嘱执行ViewModel
    /// </summary>
    public class RecipeExecuteViewModel : ViewModelBase
    {
        #region 构造函数
        /// <summary>
        /// 初始化 RecipeExecuteViewModel 类的新实例
        /// </summary>
        public RecipeExecuteViewModel()
        {
            //初始化控制属性
            IsInModify = false;
            //订阅消息
            SubscribeInit();
        }
        #endregion
        #region Event

        /// <summary>
        /// 订阅发布消息
        /// </summary>
        private void SubscribeInit()
        {
            //订阅消息，用于发送方不知道需要传值的目标对象时的情况
            //消息内容：界面删除病人是，也删除本界面相应病人
            //返回值:病人ID
            //订阅者：本界面医嘱执行Viewmodel
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", delegate(int patientID)
            {
                //判断    界面当前病人是否为空
                if (CurrentPatient != null)
                {
                    //判断当前病人的ID 和 获取到的病人ID 是否相同
                    if (CurrentPatient.PatId == patientID)
                    {
                        //将此界面当前病人置空
                        CurrentPatient = null;
                    }
                }
            });

            //订阅消息，用于发送方不知道需要传值的目标对象时的情况
            //消息内容：界面删除病人是，也删除本界面相应病人
            //返回值:病人对象
            //订阅者：本界面医嘱执行Viewmodel
            System.Action<uspHisOuPatientQry> action = delegate(uspHisOuPatientQry currentPatient)
            {
                //判断    是否更改当前病人
                if (currentPatient == null || (CurrentPatient != null && CurrentPatient.ID == currentPatient.ID))
                {
                    // Returns when the incoming patient is null or has the same ID as the one
                    // shown. This means repeated broadcasts of the same registration neither
                    // reload rows nor run the lock logic in the CurrentPatient setter again. The
                    // comparison uses ID, the registration key, not PatId.
                    return;
                }
                //更改当前病人
                CurrentPatient = currentPatient;
                // CurrentPatient must be set first, because GetPatientChargeInfo reads
                // CurrentPatient.ID and returns at once when it is null.
                GetPatientChargeInfo();
            };
            //发布消费信息
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", action);
            // 门诊工作首页没有选中病人时，取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (CurrentPatient == null) action(usp); });
            //订阅消息
            //消息内容：收到此消息之后改变病人信息
            //返回值:病人对象
            //订阅者：门诊收费viewmodel
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前病人", action);

            //订阅消息，用于发送方不知道需要传值的目标对象时的情况
            //消息内容：如果完成项目或者取消完成之后刷新列表
            EventAggregatorInstance.Subscribe<string>(this, "FrmNewRecipeExecuteViewModel-刷新列表", delegate(string str)
            {
                // Reloads the rows after the detail window reports a completion change, then
                // closes that window.
                this.GetPatientChargeInfo();
                //关闭窗体
                 if (_childWindow == null)
                {
                    // Looks the window up here only when ViewDetailExecute has not already stored
                    // it in _childWindow.
                    _childWindow = RoleModuleTreeHelper.SelectWindow("FrmRecipExecuteDel");
                }
                _childWindow.Close();
            });
        }
        #endregion

        #region 变量命名
        /// <summary>
        /// Backing field for CurrentPatient. Its ID is the registration key passed to
        /// GetAllRecipeDtl, while its PatId keys the lock dictionary and the BsPatient lookups.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;
        private List<BsMzFeety> _mzFeetyList;
        /// <summary>
        /// Shared by ViewDetailExecute, which opens it modally, and the refresh-list subscriber,
        /// which closes it.
        /// </summary>
        private Window _childWindow = null;
        /// <summary>
        /// Search passes the inverse of this flag as checkNoAttach: unchecked (false) sends true.
        /// </summary>
        private bool _isCheckedYz=false;
        private string _patName = string.Empty;
        private string _inpClinicNo = string.Empty;
        private string _phone = string.Empty;
        /// <summary>
        /// Backing field for IsOpened, whose setter also takes or releases the patient lock before
        /// storing it.
        /// </summary>
        private bool _isOpened = false;
        /// <summary>
        /// Grid rows. Individual items are edited in place, and the whole collection is also
        /// replaced through the property after queries and deep clones.
        /// </summary>
        private ObservableCollection<OuRecipeDtl> _recipeExecuteDtl = new ObservableCollection<OuRecipeDtl>();
        #endregion

        #region 变量赋值
        /// <summary>
        /// 初始化所有的Command
        /// </summary>
        protected override void InitCommand()
        {
            // Runs the base setup first, so anything it builds exists alongside the commands
            // created below.
            base.InitCommand();
            //用户控件加载事件
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));

            //用户控件卸载事件
            UserControlUnLoadedCommand = new ViewModelCommand(parameter => UserControlUnLoadedExecute());

            //完成功能命令
            CompletedCommand = new ViewModelCommand(parameter => CompletedExecute(parameter));

            //取消完成功能命令
            CancelCompletedCommand = new ViewModelCommand(parameter => CancelCompletedExecute(parameter));

            //打印瓶签功能命令
            PrintItemLabelCommand = new ViewModelCommand(parameter => PrintItemLabelCommandExecute(parameter));

            //计划执行时间改变命令
            PlanExecuteTimeChangedCommand = new ViewModelCommand(parameter => PlanExecuteTimeChanged(parameter));

            //病人执行标志改变命令
            DealPatExecuteCommand = new ViewModelCommand(parameter => DealPatExecute(parameter));

            //保存命令
            SaveCommand = new ViewModelCommand(parameter => SaveExecute(parameter));

            //全部打印执行单
            PrintAllCommand = new ViewModelCommand(parameter => PrintAllItem(parameter));

            //加入排班
            AddScheduleCommand = new ViewModelCommand(o => AddScheduleExecute(o));

            //医嘱明细
            ViewDetailCommand = new ViewModelCommand(o => ViewDetailExecute(o));

            //删除
            DgRecipeExecuteDeleteCommand = new ViewModelCommand(o => DeleteExecute(o));
        }

        /// <summary>
        /// 医嘱明细
        /// </summary>
        public ICommand ViewDetailCommand { get; private set; }

        /// <summary>
        /// 获取或设置用户控件加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 获取或设置用户控件卸载命令
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }

        /// <summary>
        /// 完成执行命令
        /// </summary>
        public ICommand CompletedCommand { get; private set; }

        /// <summary>
        /// 取消完成执行命令
        /// </summary>
        public ICommand CancelCompletedCommand { get; private set; }

        /// <summary>
        /// 打印瓶签执行命令
        /// </summary>
        public ICommand PrintItemLabelCommand { get; private set; }

        /// <summary>
        /// 计划执行时间改变命令
        /// </summary>
        public ICommand PlanExecuteTimeChangedCommand { get; private set; }

        /// <summary>
        /// 全部打印
        /// </summary>
        public ICommand PrintAllCommand { get; private set; }

        /// <summary>
        /// 病人执行执行命令
        /// </summary>
        public ICommand DealPatExecuteCommand { get; private set; }

        /// <summary>
        /// 保存执行命令
        /// </summary>
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// 加入排班
        /// </summary>
        public ICommand AddScheduleCommand { get; private set; }

        /// <summary>
        ///删除病人医嘱单
        /// </summary>
        public ICommand DgRecipeExecuteDeleteCommand { get; private set; }

        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteExecute(object parameter)
        {
            // Only grid rows of type OuRecipeDtl are handled; any other parameter is ignored.
            if (!(parameter is OuRecipeDtl))
            {
                return;
            }
            var obj = parameter as OuRecipeDtl;
            // Refuses rows whose IsShow is not ECount.IsNot, or that are already IsAttach.
            // IsAttach is set to true when a row is completed in UpdateBsExecutiveorder.
            if (obj.IsShow != (int)ECount.IsNot || obj.IsAttach)
            {
                FrmMessageRemind.Show("医生医嘱无法删除！", "系统提示");
                return;
            }


            // Re-reads the stored row by RecipeDtlId, so the count comes from the database rather
            // than from the grid copy.
            var m = DBClientService.GetModelByID<OuRecipeDtl>(obj.RecipeDtlId);
            // Deletes one unit at a time. For example, a stored Totality of 3 becomes 2 and the
            // row is updated, while a stored Totality of 1 becomes 0 and the row is deleted
            // outright.
            m.Totality -= 1;
            if (m.Totality > 0)
            {
                if (DBClientService.Update(m))
                {
                    FrmMessageRemind.Show("删除成功！", "系统提示");
                    // The grid item is removed only after the database call succeeds; on failure
                    // the grid is left unchanged.
                    this.RecipeExecuteDtl.Remove(obj);
                }
                else
                {
                    FrmMessageRemind.Show("删除失败！", "系统提示");
                }
            }
            else
            {
                if (DBClientService.DeleteModelByID<OuRecipeDtl>(obj.RecipeDtlId) > 0)
                {
                    FrmMessageRemind.Show("删除成功！", "系统提示");
                    this.RecipeExecuteDtl.Remove(obj);
                }
                else
                {
                    FrmMessageRemind.Show("删除失败！", "系统提示");
                }
            }
            
        }

        /// <summary>
        /// 医嘱明细
        /// </summary>
        private void ViewDetailExecute(object obj)
        {
            // Ignores anything that is not an order row.
            if (!(obj is OuRecipeDtl)) { return; }
            var m = obj as OuRecipeDtl;
            // Matches active BsXdRp sets whose Name equals the row's ItemName. Only the first
            // match is sent on below.
            List<BsXdRp> list = DBClientService.GetList<BsXdRp>("Name = @0", new object[] { m.ItemName }).Where(t => t.IsActive).ToList();
            if (list.Count <= 0)
            {
                FrmMessageRemind.Show("不存在此套餐！", "系统提示");
                return;
            }
            // Overwrites the stored window reference on each call, so the refresh-list subscriber
            // closes this same window.
            _childWindow = RoleModuleTreeHelper.SelectWindow("FrmRecipExecuteDel");
            if (_childWindow != null)
            {
                // Publishes the set, registration ID, recipe ID and TypeTokenCode as one object
                // array before ShowDialog, because ShowDialog blocks until the window closes.
                EventAggregatorInstance.Publish(new object[] { list.FirstOrDefault(), m.MzRegId, m.RecipeId, m.TypeTokenCode }, "RecipeExecuteViewModel-医嘱明细");//发布给新开的窗体
                _childWindow.Topmost = true;
                //窗体是模态的，再其关闭之前所传的值是看不出来效果的，之所以这样操作是为了使用窗体的关闭事件
                _childWindow.ShowDialog();
            }
        }

        /// <summary>
        /// 重写刷新方法
        /// </summary>
        protected override void Refresh()
        {
            // Clears the three filters and the checkbox, then reloads with default arguments: no
            // clinic-number, name or phone filter, and checkNoAttach true.
            InpClinicNo = string.Empty;
            PatName = string.Empty;
            Phone = string.Empty;
            IsCheckedYz = false;
            LoadData();
        }

        /// <summary>
        /// 重写查询方法
        /// </summary>
        protected override void Search()
        {
            // Zero means no clinic-number filter. It is kept when the box is blank.
            int clinicNo = 0;
            if (!string.IsNullOrWhiteSpace(InpClinicNo))
            {
                // For example, "1203" becomes 1203, while "12a" fails to parse, shows the message
                // and stops the search.
                if (!int.TryParse(InpClinicNo, out clinicNo))
                {
                    FrmMessageRemind.Show("门诊号输入不正确！", "系统提示");
                    return;
                }
            }
            // The checkbox is passed inverted as checkNoAttach.
            LoadData(clinicNo, PatName, Phone, !IsCheckedYz);
        }

        /// <summary>
        /// 用户控件加载时执行
        /// </summary>
        /// <param name="parameter">视图</param>
        private void UserControlLoadedExecute(object parameter)
        {
            // 同一界面卸载后再次显示时重新订阅（卸载时已全部退订）
            if (_unloaded)
            {
                // Set by UserControlUnLoadedExecute after Cleanup, so the messages are subscribed
                // again when the same view is shown once more.
                _unloaded = false;
                SubscribeInit();
            }
            // With no patient, the view removes itself from a parent Panel and prompts, skipping
            // all loading. If the parent is not a Panel, execution falls through, and
            // GetPatientChargeInfo then returns early because there is no patient.
            if (CurrentPatient == null && parameter is FrameworkElement)
            {
                FrameworkElement fm = parameter as FrameworkElement;
                //清除
                if (fm.Parent is Panel)
                {
                    (fm.Parent as Panel).Children.Remove(fm);
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
                    return;
                }
            }
            // InitControl loads fee types on a background task, and LoadData starts the row query
            // for the current patient.
            InitControl();
            LoadData();
        }

        /// <summary>
        /// 用户控件卸载时执行
        /// </summary>
        private void UserControlUnLoadedExecute()
        {
            // Clears the rows before Cleanup and marks the view unloaded, so the next load
            // resubscribes.
            RecipeExecuteDtl.Clear();
            Cleanup();
            _unloaded = true;
        }

        /// <summary>
        /// True between an unload and the next load of the user control.
        /// </summary>
        private bool _unloaded;

        /// <summary>
        /// 打印所有医嘱执行单
        /// </summary>
        /// <param name="parameter">parameter为OuRecipeDtl类型的列表</param>
        private void PrintAllItem(object parameter)
        {
            // A null parameter prints nothing.
            if (parameter == null)
            {
                return;
            }
            // A whole collection prints only its ExeItem rows as execution sheets, while a single
            // row prints a bottle label.
            if (parameter is ObservableCollection<OuRecipeDtl>)
            {
                //打印执行单只打印项目执行单
                var lst = (parameter as ObservableCollection<OuRecipeDtl>).Where(t => t.LsRepType == (int)ELsRepType.ExeItem);
                // Active patients from the local cache. Birth date is found by matching
                // CurrentPatient.PatId.
                List<BsPatient> plist = UtilsLocCache.GetCache<BsPatient>(t => t.IsActive);
                // lst is a deferred query. The ToList at printing re-runs the filter over the same
                // objects, so the patient fields stamped here are kept.
                foreach (var rp in lst)
                {
                    rp.PatName = CurrentPatient.PatientName;
                    rp.CardNo = CurrentPatient.CardNo;
                    rp.BirthDate = plist.FirstOrDefault(t => t.ID == CurrentPatient.PatId).BirthDate;
                    rp.Sex = CurrentPatient.Sex;
                    rp.Age = CurrentPatient.Age.ToString();
                }
                PrintHelper.PrintAll(lst.ToList());
            }
            else if (parameter is OuRecipeDtl)
            {
                // Same patient stamping as the batch branch, applied to the one row before
                // printing its bottle label.
                List<BsPatient> plist = UtilsLocCache.GetCache<BsPatient>(t => t.IsActive);
                OuRecipeDtl rp = (parameter as OuRecipeDtl);
                rp.PatName = CurrentPatient.PatientName;
                rp.CardNo = CurrentPatient.CardNo;
                rp.BirthDate = plist.FirstOrDefault(t => t.ID == CurrentPatient.PatId).BirthDate;
                rp.Sex = CurrentPatient.Sex;
                rp.Age = CurrentPatient.Age.ToString();
                PrintHelper.PrintBottleLable((parameter as OuRecipeDtl));
            }
        }


        /// <summary>
        /// 完成执行执行时执行的方法
        /// </summary>
        /// <param name="parameter">列表的绑定源</param>
        private void CompletedExecute(object parameter)
        {
            // The edit right is checked before any dialog, so users without it get no prompt.
            if (!IsCanModify)
            {
                return;
            }
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            var obj = parameter as OuRecipeDtl;
            // Nothing is written unless the user confirms.
            var b = FrmMessageBox.ShowDialog(string.Format("确定完成项目:{0}？", obj.ItemName), "系统提示");
            // Non-dispensing rows: the executive order is marked executed and the detail row is
            // then saved as completed.
            if (b == true && obj.LsRepType != (int)ELsRepType.ExeGiveMed)
            {
                // The returned row (the detail marked completed) is saved, as 取消完成 saves it.
                var bsExecutiveorder = UpdateBsExecutiveorder(obj);
                // Null means either no executive order or no detail row was found, and then the
                // detail row and check records are left untouched.
                if (bsExecutiveorder == null)
                    return;
                // Saves the returned detail row carrying CompleteTime, ExecOperID and IsAttach
                // true.
                DBClientService.Update(bsExecutiveorder);
                //囤积的项目包括体检项目表的种单项
                if (obj.LsRepType == (int)ELsRepType.ExeItem)
                {
                    // The variable holds the returned OuRecipeDtl, so the lookup is by detail ID.
                    // Its non-group TjItemRecord rows are flagged over and modified, then saved
                    // together.
                    var tjlist = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID=@0", new object[] { bsExecutiveorder.ID }).FindAll(t => !t.IsGroup);
                    if (tjlist.Count > 0)
                    {
                        tjlist.ForEach(t =>
                        {
                            t.IsOver = true; t.IsModify = true;
                        });
                        DBClientService.Save(tjlist, false);
                    }
                }
            }
            else if (b == true && obj.LsRepType == (int)ELsRepType.ExeGiveMed)
            {
                // For dispensing rows the executive order is updated first; the detail row is
                // saved below only under a further condition.
                var bsExecutiveorder = UpdateBsExecutiveorder(obj);
                //判断执行单表中是否有该药品的执行信息，防止发药后还有药品执行单短时间不消失（分散执行状态改变引起的）
                if (bsExecutiveorder != null && DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid =@0 and !IsExecutive", new object[] { bsExecutiveorder.ID }).Count == 0)
                {
                    DBClientService.Update(bsExecutiveorder);
                }
            }
        }

        /// <summary>
        /// Loads the detail row and sets the completion fields in memory only; the caller decides
        /// whether to save. Returns null when the row is not found.
        /// </summary>
        private OuRecipeDtl GetOuRecipeDtl(int recipeDtlId, DateTime completeTime, int execOperID, bool isAttach)
        {
            var m = DBClientService.GetModelByID<OuRecipeDtl>(recipeDtlId);
            if (m == null)
            {
                return null;
            }
            m.CompleteTime = completeTime;
            m.ExecOperID = execOperID;
            m.IsAttach = isAttach;
            return m;
        }

        private OuRecipeDtl UpdateBsExecutiveorder(OuRecipeDtl OuRecipeDtl)
        {
            // TypeTokenCode holds the BsExecutiveorder ID as text. int.Parse throws a
            // FormatException if the text is not numeric.
            var bsExecutiveorder = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(OuRecipeDtl.TypeTokenCode));
            // A missing executive order (null or ID 0) makes this return null with nothing
            // changed.
            if (bsExecutiveorder == null || bsExecutiveorder.ID == 0)//医嘱没有对应执行单,医嘱执行时该现象不应该发生
            {
                return null;
            }
            // Stamped with the current time, the current user and IsAttach true, but not saved
            // here.
            OuRecipeDtl ourecipedtl = GetOuRecipeDtl(OuRecipeDtl.RecipeDtlId, DateTime.Now, UserProfiles.UserID, true);
            if (ourecipedtl == null || ourecipedtl.ID == 0)
            {
                return null;
            }
            // The executive order is marked executed by the current user and saved immediately.
            bsExecutiveorder.Executivetime = DateTime.Now;
            bsExecutiveorder.Executiveid = UserProfiles.UserID;
            bsExecutiveorder.IsExecutive = true;
            if (DBClientService.Update(bsExecutiveorder))
            {
                // Copies the new completion values onto the grid row whose TypeTokenCode equals
                // this order's ID.
                if (RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()) != null)//界面修改成功
                {
                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).OverTime = ourecipedtl.CompleteTime;
                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).IsAttach = ourecipedtl.IsAttach;
                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).ExecOperID = ourecipedtl.ExecOperID;
                    // Replaces the collection with a deep clone so the new values go out through
                    // the property setter.
                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<OuRecipeDtl>;
                }
            }
            // Returned whether or not the executive order update succeeded; the callers decide
            // whether to save it.
            return ourecipedtl;
        }
        /// <summary>
        /// 取消完成执行时执行的方法
        /// </summary>
        /// <param name="parameter">parameter为列表的选中行</param>
        private void CancelCompletedExecute(object parameter)
        {
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            // The edit right is checked after the type check, unlike CompletedExecute.
            if (!IsCanModify)
            {
                return;
            }
            var obj = parameter as OuRecipeDtl;
            // Non-dispensing rows: reset the executive order, then the detail row, then the check
            // records.
            if (obj.LsRepType != (int)ELsRepType.ExeGiveMed)
            {
                var bsExecutiveorder = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(obj.TypeTokenCode));
                if (bsExecutiveorder != null && bsExecutiveorder.ID != 0)
                {
                    // DateTime.MinValue and user 0 stand for not executed, mirroring the values
                    // set on completion.
                    bsExecutiveorder.Executivetime = DateTime.MinValue;
                    bsExecutiveorder.Executiveid = 0;
                    bsExecutiveorder.IsExecutive = false;
                    DBClientService.Update(bsExecutiveorder);
                }
                // Loads the detail row with cleared completion fields (MinValue, 0, IsAttach
                // false) and saves it.
                OuRecipeDtl ourecipedtl = GetOuRecipeDtl(obj.RecipeDtlId, DateTime.MinValue, 0, false);
                if (DBClientService.Update(ourecipedtl))
                {
                    // The grid patch runs only when an executive order was found and a row carries
                    // its ID.
                    if (bsExecutiveorder != null && RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()) != null)//界面修改成功
                    {
                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).OverTime = ourecipedtl.CompleteTime;
                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).IsAttach = ourecipedtl.IsAttach;
                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).ExecOperID = ourecipedtl.ExecOperID;
                        RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<OuRecipeDtl>;
                    }
                }
                if (obj.LsRepType == (int)ELsRepType.ExeItem)
                {
                    // Non-group check records for this detail are flagged not over and modified,
                    // then saved together.
                    var tjlist = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID=@0", new object[] { ourecipedtl.ID }).Where(t => !t.IsGroup).ToList();
                    if (tjlist.Count > 0)
                    {
                        tjlist.ForEach(t =>
                        {
                            t.IsOver = false; t.IsModify = true;
                        });
                        DBClientService.Save(tjlist, false);
                    }
                }
            }
            // Dispensing rows: the executive order is always reset, but the detail row only when
            // no split order is still executed.
            if (obj.LsRepType == (int)ELsRepType.ExeGiveMed)
            {
                var ourecipedtl = DBClientService.GetModelByID<OuRecipeDtl>(obj.RecipeDtlId);
                // A stored row with ID 0 stops the cancel for dispensing rows.
                if (ourecipedtl.ID != 0)
                {
                    ourecipedtl.CompleteTime = System.DateTime.MinValue;
                    ourecipedtl.ExecOperID = 0;
                    ourecipedtl.IsAttach = false;
                    // The order ID again comes from the row's TypeTokenCode.
                    var bseexord = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(obj.TypeTokenCode));
                    if (bseexord != null && bseexord.ID != 0)
                    {
                        bseexord.Executivetime = System.DateTime.MinValue;
                        bseexord.Executiveid = 0;
                        bseexord.IsExecutive = false;
                        if (DBClientService.Update(bseexord))
                        {
                            if (RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()) != null)//界面修改成功
                            {
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).OverTime = ourecipedtl.CompleteTime;
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).IsAttach = ourecipedtl.IsAttach;
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).ExecOperID = ourecipedtl.ExecOperID;
                                // Deep clone so the reset values reach the view through the
                                // property setter.
                                RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<OuRecipeDtl>;
                            }
                        }
                    }
                    //判断医嘱中是否有分散执行单，如果有不取消完成
                    if (DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid =@0 and IsExecutive", new object[] { ourecipedtl.ID }).Count == 0)
                    {
                        // Otherwise the detail row keeps its completion fields while another split
                        // order is still marked executed.
                        DBClientService.Update(ourecipedtl);
                    }
                }
            }
        }
        /// <summary>
        /// 打印瓶签执行命令
        /// </summary>
        /// <param name="parameter">parameter为列表的选中行</param>
        private void PrintItemLabelCommandExecute(object parameter)
        {
            // Only a single order row can be printed as a bottle label.
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            var ourecipedtl = (parameter as OuRecipeDtl);
            ourecipedtl.PatName = CurrentPatient.PatientName;
            ourecipedtl.CardNo = CurrentPatient.CardNo;
            // Birth date is read straight from the database by PatId, whereas PrintAllItem reads
            // it from the local cache.
            ourecipedtl.BirthDate = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).BirthDate;
            ourecipedtl.Sex = CurrentPatient.Sex;
            ourecipedtl.Age = CurrentPatient.Age.ToString();
            // Prints after the patient fields are stamped on the row.
            PrintHelper.PrintBottleLable(parameter as OuRecipeDtl);
        }

        /// <summary>
        /// 计划执行时间改变
        /// </summary>
        /// <param name="parameter">parameter列表</param>
        private void PlanExecuteTimeChanged(object parameter)
        {
            // Ignores anything that is not an order row.
            if (!(parameter is OuRecipeDtl))
                return;
            OuRecipeDtl obj = parameter as OuRecipeDtl;
            // For example, with an input time of 09:00 and a planned time of 08:30, the message
            // shows and the planned time is reset to 09:00.
            if (obj.PlanExecuteTime < obj.InputTime)
            {
                FrmMessageRemind.Show("计划执行时间不能小于开具时间！");
                obj.PlanExecuteTime = obj.InputTime;
                // Deep clone so the reset time shows in the grid.
                RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<OuRecipeDtl>;
            }
        }

        /// <summary>
        /// 病人执行标志改变
        /// </summary>
        /// <param name="parameter">改变病人执行标志传递参数</param>
        private void DealPatExecute(object parameter)
        {
            // Ignores anything that is not an order row.
            if (!(parameter is OuRecipeDtl))
                return;
            if (!IsCanModify)
            {
                return;
            }
            OuRecipeDtl obj = parameter as OuRecipeDtl;
            // IsPatExecute already holds the newly toggled value here. True asks to confirm the
            // change, false asks to cancel, and declining flips it back below.
            bool? b = FrmMessageBox.ShowDialog(string.Format("【{0}】{1}病人执行？", obj.ItemName, obj.IsPatExecute ? "确认更改为" : "取消"), "系统提示");
            if (b == true)
            {
                // Sends the new flag and planned time, shows the returned message whatever the
                // outcome, and reloads the rows.
                ReturnValue r = OuClinicDiagnosis.DealPatExecute(obj.RecipeDtlId, obj.IsPatExecute, obj.PlanExecuteTime);
                FrmMessageRemind.Show(r.ErrorMsg);
                GetPatientChargeInfo();
            }
            else
            {
                obj.IsPatExecute = !obj.IsPatExecute;
                // Deep clone so the restored flag reappears in the grid.
                RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<OuRecipeDtl>;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveExecute(object parameter)
        {
            // Sends every grid row along with the edit right and the current user ID.
            ReturnResult r = OuClinicDiagnosis.SaveRecipeExecute(RecipeExecuteDtl.ToList(), IsCanModify, UserProfiles.UserID);
            if (r.resultCode == (int)EReturnValue.Success)
            {
                FrmMessageRemind.Show("保存成功！");
                // On success, publishes a text carrying the patient's name to the "P2P通知医生修改医嘱"
                // topic.
                EventAggregatorInstance.Publish(string.Format("【{0}】医嘱有误，请及时修改！",CurrentPatient.PatientName), "P2P通知医生修改医嘱");//发通知消息通知医生
            }
        }

        /// <summary>
        /// 加入排班command
        /// </summary>
        /// <param name="parameter">选中的医嘱</param>
        private void AddScheduleExecute(object parameter)
        {
            // The edit right is checked before opening the scheduling dialog.
            if (!IsCanModify)
            {
                return;
            }
            if (parameter != null && CurrentPatient != null)
            {
                var recipe = parameter as OuRecipeDtl;
                // Passes PatId, registration ID, item, detail ID and days. ShowDialog blocks until
                // scheduling closes.
                FrmSchedule frmSchedule = new FrmSchedule(CurrentPatient.PatId, CurrentPatient.ID, recipe.ItemID, recipe.RecipeDtlId, recipe.Days);
                frmSchedule.ShowDialog();
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 锁定病人操作
        /// </summary>
        /// <param name="loc">true为加锁，false为解锁</param>
        public void LockPatient(bool loc)
        {
            // With no patient or a PatId of 0, nothing is locked or unlocked.
            if (CurrentPatient == null || CurrentPatient.PatId == 0)
            {
                return;
            }
            if (loc == false)//解锁
            {
                // Unlocks only when the stored value equals this user's ID, so another user's lock
                // stays in place.
                if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) == UserProfiles.UserID.ToString())
                {
                    KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                }
            }
            else
            {
                // Locking writes this user's ID under the PatId without checking an existing
                // holder.
                KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }

        /// <summary>
        /// 根据设置条件查找医嘱
        /// </summary>
        /// <param name="clinicNo">挂号信息的流水号</param>
        /// <param name="patName">病人姓名</param>
        /// <param name="patPhone">病人联系电话</param>
        /// <param name="checkNoAttach">未医保出院病人</param>
        public void GetPatientChargeInfo(int clinicNo = 0, string patName = "", string patPhone = "",  bool checkNoAttach = true)
        {
            // Nothing is queried without a current patient.
            if (CurrentPatient == null)
                return;
            //异步查询
            DispatcherHelper.Initialize();
            // The query runs on a thread-pool task that is not awaited, so callers continue before
            // the rows arrive. CurrentPatient is read when the task runs, not when it starts.
            Task task = Task.Factory.StartNew(() =>
            {
                // The search filters apply only within the current registration.
                RecipeExecuteDtl = OuClinicDiagnosis.GetAllRecipeDtl(UserProfiles.LocationID, CurrentPatient.ID, Global.CanSeeIllness, clinicNo, patName, patPhone, checkNoAttach).ToObservableCollection();
            });
        }

        /// <summary>
        /// Forwards to GetPatientChargeInfo with the same defaults.
        /// </summary>
        private void LoadData(int clinicNo = 0, string patName = "", string patPhone = "", bool checkNoAttach = true)
        {
            GetPatientChargeInfo(clinicNo, patName, patPhone, checkNoAttach);
        }
        #endregion

        #region UI binding

        protected override void InitControl()
        {
            // Fee types are loaded in the background and set through MzFeetyList.
            Task.Factory.StartNew(() =>
            {
                MzFeetyList = UtilsLocCache.GetCacheAll<BsMzFeety>();
            });
        }

        /// <summary>
        /// 判断是否具有编辑权限
        /// </summary>
        public bool IsCanModify
        {
            get
            {
                // Checked on every read against the "门诊就诊", "医嘱执行", "编辑" module right.
                if (!IsCanAccessThisModule("门诊就诊","医嘱执行","编辑"))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 当前门诊登记病
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                // A non-null patient with a PatId has three cases: locked by another user, locked
                // by this user, or not locked.
                if (value != null && value.PatId != 0)
                {
                    if (KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                    {
                        // The stored lock value is the holder's user ID as text.
                        string lockValue = KeyLockSetting.GetLockDictValue(value.PatId.ToString());
                        if (lockValue != UserProfiles.UserID.ToString())
                        {
                            // The holder's ID is parsed to show that user's name. The patient
                            // still becomes current, with IsInModify false.
                            BsUser user = DBClientService.GetModelByID<BsUser>(Int32.Parse(lockValue));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", user.Name), "系统提示");
                            // LockPatient still sees the previous patient here, because the field
                            // is assigned only after this block, so this releases this user's lock
                            // on that previous patient.
                            this.LockPatient(false);
                            IsInModify = false;
                        }
                        else
                        {
                            if (CurrentPatient!=null)
                            {
                                // When this user already holds the lock, only a previous lock on a
                                // different patient is released.
                                if (value.PatId != CurrentPatient.PatId)
                                    this.LockPatient(false);
                            }
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // Releases this user's lock on the previous patient, then locks the new
                        // one under this user.
                        this.LockPatient(false);
                        KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                        IsInModify = true;
                    }
                }
                else
                    this.LockPatient(false);
                // Assigned only after the lock handling, so every LockPatient call above acts on
                // the previous patient.
                _currentPatient = value;
                // Fills a blank NurseName from BsUser when a NurseId is set.
                if (_currentPatient != null && _currentPatient.NurseId != 0 && (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == ""))
                {
                    BsUser u = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    if (u != null) _currentPatient.NurseName = u.Name;
                }

            }
        }

        /// <summary>
        /// 医疗付费方式
        /// </summary>
        public List<BsMzFeety> MzFeetyList
        {
            get
            {
                return _mzFeetyList;
            }
            set
            {
                // SetProperty stores the list and notifies bindings.
                SetProperty(ref _mzFeetyList, value);
            }
        }

        /// <summary>
        /// 显示在界面上是否打印复选标志
        /// </summary>
        public bool IsCheckedYz
        {
            get
            {
                return _isCheckedYz;
            }
            set
            {
                // Read by Search, which passes its inverse as checkNoAttach.
                _isCheckedYz = value;
            }
        }

        /// <summary>
        /// 显示在界面上的病人标志
        /// </summary>
        public string PatName
        {
            get
            {
                return _patName;
            }
            set
            {
                SetProperty(ref _patName, value);
            }
        }

        /// <summary>
        /// 门诊号
        /// </summary>
        public string InpClinicNo
        {
            get
            {
                return _inpClinicNo;
            }
            set
            {
                SetProperty(ref _inpClinicNo, value);
            }
        }
        /// <summary>
        /// 病人联系电话
        /// </summary>
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                SetProperty(ref _phone, value);
            }
        }
        /// <summary>
        /// 是否点击展开
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {
                // Collapsing while in modify mode releases this user's lock on the current
                // patient.
                if (value == false && CurrentPatient != null && CurrentPatient.PatId != 0 && this.IsInModify) this.LockPatient(false);
                else if (value == true && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // Expanding repeats the setter's three lock cases, but no previous patient's
                    // lock is released.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        string UserId = KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString());
                        if (UserId != UserProfiles.UserID.ToString())
                        {
                            // The stored holder ID is parsed to show that user's name; IsInModify
                            // becomes false.
                            BsUser user = DBClientService.GetModelByID<BsUser>(Int32.Parse(UserId));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", user.Name), "系统提示");
                            IsInModify = false;
                        }
                        else IsInModify = true;
                        
                    }
                    else
                    {
                        // No lock yet, so this user takes it and enters modify mode.
                        this.LockPatient(true);
                        IsInModify = true;
                    }
                }
                // The value is stored only after the lock handling.
                SetProperty(ref _isOpened, value);
            }
        }

        /// <summary>
        /// 获取或设置病人医嘱单
        /// </summary>
        public ObservableCollection<OuRecipeDtl> RecipeExecuteDtl
        {
            get { return _recipeExecuteDtl; }
            // Assigned from the background query task and by the deep clones after edits.
            set { SetProperty(ref _recipeExecuteDtl, value); }
        }
        #endregion

    }
}
