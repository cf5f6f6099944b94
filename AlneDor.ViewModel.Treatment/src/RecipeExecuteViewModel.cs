/*
 * Lists the current outpatient's order detail rows (OuRecipeDtl) for execution and lets staff
 * complete, cancel, delete, print, save and schedule them. The patient arrives through the event
 * aggregator, which is wired up in the constructor. Setting CurrentPatient takes or releases a
 * per-patient key lock in KeyLockSetting, and loads go through GetPatientChargeInfo, which fills
 * RecipeExecuteDtl on a background task. Completing or cancelling an item writes both the execute
 * order record (BsExecutiveorder, whose id is the row's TypeTokenCode) and the detail row. It then
 * patches the matching list row and replaces the collection with a deep clone, so bindings see a
 * new collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows;
using AlneDor.Config;
using System.Threading.Tasks;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.Parameter;
using AlneDor.Client.CommonActive;
using AlneDor.Framework.Services;
using AlneDor.Config.Common;
using System.Windows.Controls;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// View model behind the order-execution screen for one selected outpatient; its edit actions
    /// are guarded by the module's edit permission.
    /// </summary>
    public class RecipeExecuteViewModel: ViewModelBase
    {
        #region 命令
        
        
        /// <summary>
        /// Opens the package detail window for a row whose ItemName matches an active BsXdRp.
        /// </summary>
        public ICommand ViewDetailCommand { get; private set; }
        /// <summary>
        /// Receives the loaded control itself as its parameter, so the handler can detach it when
        /// no patient is selected.
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// UserControlUnloadedCommand
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }
        /// <summary>
        /// Completed
        /// </summary>
        public ICommand CompletedCommand { get; private set; }
        /// <summary>
        /// CancelCompleted
        /// </summary>
        public ICommand CancelCompletedCommand { get; private set; }
        /// <summary>
        /// PrintItemLabel
        /// </summary>
        public ICommand PrintItemLabelCommand { get; private set; }
        /// <summary>
        /// PlanExecuteTime
        /// </summary>
        public ICommand PlanExecuteTimeChangedCommand { get; private set; }
        /// <summary>
        /// PrintAll
        /// </summary>
        public ICommand PrintAllCommand { get; private set; }
        /// <summary>
        /// DealPatExecute
        /// </summary>
        public ICommand DealPatExecuteCommand { get; private set; }
        /// <summary>
        /// Save
        /// </summary>
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// AddSchedule
        /// </summary>
        public ICommand AddScheduleCommand { get; private set; }
        /// <summary>
        /// DgRecipeExecuteDelete
        /// </summary>
        public ICommand DgRecipeExecuteDeleteCommand { get; private set; }

        /// <summary>
        /// Binds each command to its handler, passing the command parameter through unchanged; most
        /// handlers expect an OuRecipeDtl row and return silently for anything else.
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            //刷新
            RefreshCommand = new ViewModelCommand(parameter => this.Refresh());
            //搜索
            SearchCommand = new ViewModelCommand(parameter => this.Search());
            // The handler below removes the control when no patient is selected, so the parameter
            // must be the control element for that check to run.
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            UserControlUnLoadedCommand = new ViewModelCommand(parameter => UserControlUnLoadedExecute());
            CompletedCommand = new ViewModelCommand(parameter => CompletedExecute(parameter));
            CancelCompletedCommand = new ViewModelCommand((parameter) => CancelCompletedExecute(parameter));
            PrintItemLabelCommand = new ViewModelCommand(parameter => PrintItemLabelCommandExecute(parameter));
            PlanExecuteTimeChangedCommand = new ViewModelCommand(parameter => PlanExecuteTimeChanged(parameter));
            DealPatExecuteCommand = new ViewModelCommand(parameter => DealPatExecute(parameter));
            SaveCommand = new ViewModelCommand(parameter => SaveExecute(parameter));
            // The parameter may be a whole row collection (print all drug labels) or a single row
            // (print one label).
            PrintAllCommand = new ViewModelCommand(parameter => PrintAllItem(parameter));
            AddScheduleCommand = new ViewModelCommand(parameter => AddScheduleExecute(parameter));
            ViewDetailCommand = new ViewModelCommand(obj => ViewDetailExecute(obj));
            DgRecipeExecuteDeleteCommand = new ViewModelCommand(obj => DeleteExecute(obj));
        }
        /// <summary>
        /// 事件初始化
        /// </summary>
        private void SubscribeInit()
        {
            // Clears the current patient only when the deleted PatId matches; the CurrentPatient
            // setter's null branch then releases this user's lock on that patient.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", (patientID) =>
            {
                if (CurrentPatient != null && CurrentPatient.PatId == patientID)
                {
                    CurrentPatient = null;
                }
            });

            // Shared by the request published to the doctor workstation and the patient
            // subscription below. It ignores null and a patient with the same registration ID, so
            // re-sending the selected patient does not reload. Otherwise it assigns
            // CurrentPatient, which runs the lock logic, and reloads with no filters, hiding
            // attached rows.
            Action<uspHisOuPatientQry> actPatient = (currentPatient) =>
            {
                if (currentPatient == null || (CurrentPatient != null && CurrentPatient.ID == currentPatient.ID))
                {
                    return;
                }
                CurrentPatient = currentPatient;
                GetPatientChargeInfo(0, "", "", true);
            };
            //医生工作站获取病人，EventAction扮演发布者
            EventAggregatorInstance.Publish("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", actPatient);
            //接收病人
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前病人", actPatient);

            // Sent after the detail window changes orders: reloads the list, then closes the
            // detail window, looking it up by name if this view model has not opened one yet.
            EventAggregatorInstance.Subscribe<string>(this, "FrmNewRecipeExecuteViewModel-刷新列表", (str) =>
            {
                GetPatientChargeInfo(0, "", "", true);
                if (_childWindow == null)
                {
                    _childWindow = RoleModuleTreeHelper.SelectWindow("FrmRecipExecuteDel");
                }
                _childWindow.Close();
            });
        }

        #endregion

        #region  属性

        /// <summary>
        /// Backing field for CurrentPatient, written only at the end of its setter, after the lock
        /// for the new patient is settled.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;

        private List<BsMzFeety> _mzFeetyList;
        /// <summary>
        /// Detail window last opened by ViewDetailExecute; the list-refresh subscription closes
        /// this same instance.
        /// </summary>
        private Window _childWindow = null;
        /// <summary>
        /// Unlike the text filters, this value is stored without SetProperty, so setting
        /// IsCheckedYz raises no property-change notification.
        /// </summary>
        private bool _isCheckedYz = false;
        /// <summary>
        /// Re-evaluates the edit permission on every read rather than caching it.
        /// </summary>
        public bool IsCanModify
        {
            get
            {
                //是否有修改权限
                if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "医嘱执行", "编辑"))
                {
                    return false;
                }
                else return true;
            }
        }
        //默认为不勾选
        public bool IsCheckedYz
        {
            get
            {
                return _isCheckedYz;
            }

            set
            {
                _isCheckedYz = value;
            }
        }
        private string _patName = string.Empty;
        /// <summary>
        /// Name filter used by Search; blank means no name filter, and Refresh resets it to empty.
        /// </summary>
        public string PatName
        {
            get { return _patName; }
            set
            {
                SetProperty(ref this._patName, value);
            }
        }
        private string _inpClinicNo = string.Empty;
        /// <summary>
        /// Kept as text so Search can reject non-numeric input before converting it to the clinic
        /// number filter.
        /// </summary>
        public string InpClinicNo
        {
            get { return _inpClinicNo; }
            set
            {
                SetProperty(ref this._inpClinicNo, value);
            }
        }
        private string _phone = string.Empty;
        /// <summary>
        /// Phone filter used by Search; with a name it narrows the registration lookup to rows
        /// matching both.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set
            {
                SetProperty(ref this._phone, value);
            }
        }

        private bool _isOpened = false;
        /// <summary>
        /// Opening or closing the panel also manages the patient lock, and the new value is stored
        /// only after that handling.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return this._isOpened;
            }
            //若改变，则进行锁定或解锁操作
            set
            {
                //若管床护士已退出,则解锁
                if (value == false && CurrentPatient != null && this.CurrentPatient.PatId != 0 && IsInModify)
                {
                    // Closing releases the lock only while this view model is in modify mode, and
                    // LockPatient itself only unlocks a lock held by the current user.
                    LockPatient(false);
                }
                else if (value == true && CurrentPatient != null && this.CurrentPatient.PatId != 0)
                {
                    // The lock dictionary is keyed by PatId text and holds the locking user's ID
                    // as text, which int.Parse below turns back into a BsUser id.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        string valStr = KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString());
                        // Another user holds the lock: show that user's name and stay out of
                        // modify mode.
                        if (valStr != UserProfiles.UserID.ToString())
                        {
                            BsUser bsuser = DBClientService.GetModelByID<BsUser>(int.Parse(valStr));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", bsuser.Name));
                            //锁定病人失败
                            IsInModify = false;
                        }
                        else
                        {
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // No lock exists yet, so this user takes it and enters modify mode.
                        LockPatient(true);
                        IsInModify = true;
                    }
                }
                SetProperty(ref this._isOpened, value);
            }
        }

        /// <summary>
        /// 当前病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return this._currentPatient;
            }
            // Lock handling runs before the field changes, so LockPatient calls inside still act
            // on the previous patient. For a real patient (PatId not 0): if another user holds the
            // lock, the previous patient is released and modify mode is off. If this user holds
            // it, the previous patient is released only when different. With no lock, the previous
            // patient is released and the new one locked. Null or PatId 0 only releases the
            // previous patient.
            set
            {

                if (value != null && value.PatId != 0)
                {
                    if (KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                    {
                        string valStr = KeyLockSetting.GetLockDictValue(value.PatId.ToString());
                        if (valStr != UserProfiles.UserID.ToString())
                        {
                            BsUser bsuser = DBClientService.GetModelByID<BsUser>(int.Parse(valStr));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", bsuser.Name));
                            LockPatient(false);
                            //锁定病人失败
                            IsInModify = false;
                        }
                        else
                        {
                            //解锁之前选择的人员
                            if (CurrentPatient != null)
                            {
                                // Switching to the same PatId keeps the existing lock instead of
                                // releasing it.
                                if (value.PatId != this.CurrentPatient.PatId)
                                    LockPatient(false);
                            }
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        LockPatient(false);
                        // Locks by the incoming value directly, because LockPatient would still
                        // lock the old CurrentPatient at this point.
                        KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                        IsInModify = true;
                    }
                }
                else
                    LockPatient(false);
                this._currentPatient = value;
                // Fills a missing nurse name from BsUser when a NurseId is set; for example,
                // NurseId 5 with NurseName "  " trims to empty and triggers the lookup.
                if (_currentPatient != null && _currentPatient.NurseId != 0 && (_currentPatient.NurseName == null || (_currentPatient.NurseName).Trim() == ""))
                {
                    BsUser user = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    _currentPatient.NurseName = user.Name;
                }
            }
        }

        /// <summary>
        /// Cost types filled by InitControl from the local cache on a background task.
        /// </summary>
        public List<BsMzFeety> MzFeetyList
        {
            get { return _mzFeetyList; }
            set { SetProperty(ref _mzFeetyList, value); }
        }

        /// <summary>
        /// Rows shown in the grid; most handlers replace this collection with a deep clone after
        /// editing a row, while DeleteExecute removes rows in place.
        /// </summary>
        private ObservableCollection<OuRecipeDtl> _recipeExecuteDtl = new ObservableCollection<OuRecipeDtl>();
        /// <summary>
        /// RecipeExecuteDtl
        /// </summary>
        public ObservableCollection<OuRecipeDtl> RecipeExecuteDtl
        {
            get { return _recipeExecuteDtl; }
            set { SetProperty(ref _recipeExecuteDtl, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Modify mode starts off until a patient lock is taken; subscribing here makes the view
        /// model receive patients from the moment it exists.
        /// </summary>
        public RecipeExecuteViewModel()
        {
            IsInModify = false;
            SubscribeInit();
        }

        /// <summary>
        /// Delete删除医嘱
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteExecute(object parameter)
        {
            // Rejects rows with IsShow not 0 or already attached. Otherwise it reloads the stored
            // row and decrements Totality. A total still above 0 is updated; 0 or less deletes the
            // record. For example, Totality 3 becomes 2 and is updated, while 1 becomes 0 and is
            // deleted. In both cases the grid row is removed on success.
            if (parameter is OuRecipeDtl == false)
            {
                return;
            }
            OuRecipeDtl ouRecipeDtl = parameter as OuRecipeDtl;

            if (ouRecipeDtl.IsShow != 0 || ouRecipeDtl.IsAttach == true)
            {
                FrmMessageRemind.Show("医生医嘱无法删除！", "系统提示");
                return;
            }
            // Reloaded so the decrement applies to the stored total, not to the value shown in the
            // grid.
            OuRecipeDtl recipeDtlEntity = DBClientService.GetModelByID<OuRecipeDtl>(ouRecipeDtl.RecipeDtlId);//获得选中医嘱

            recipeDtlEntity.Totality = recipeDtlEntity.Totality - 1;

            if (recipeDtlEntity.Totality > 0)
            {
                if (DBClientService.Update(recipeDtlEntity))
                {
                    FrmMessageRemind.Show("删除成功！", "系统提示");
                    RecipeExecuteDtl.Remove(ouRecipeDtl);
                }
                else
                {
                    FrmMessageRemind.Show("删除失败！", "系统提示");
                }
            }
            else
            {
                if (DBClientService.DeleteModelByID<OuRecipeDtl>(ouRecipeDtl.RecipeDtlId) > 0)
                {
                    FrmMessageRemind.Show("删除成功！", "系统提示");
                    RecipeExecuteDtl.Remove(ouRecipeDtl);
                }
                else
                {
                    FrmMessageRemind.Show("删除失败！", "系统提示");
                }
            }
        }

        /// <summary>
        /// 查看医嘱详情
        /// </summary>
        /// <param name="obj"></param>
        private void ViewDetailExecute(object obj)
        {
            // Looks up active BsXdRp packages by the row's ItemName and shows a prompt when none
            // exist.
            if (obj is OuRecipeDtl == false)
            {
                return;
            }
            OuRecipeDtl ouRecipeDtl = obj as OuRecipeDtl;
            List<BsXdRp> bsXdRp = DBClientService.GetList<BsXdRp>("Name = @0", ouRecipeDtl.ItemName).Where(t => t.IsActive).ToList();
            if (bsXdRp.Count <= 0)
            {
                FrmMessageRemind.Show("不存在此套餐！", "系统提示");
                return;
            }
            // Reassigned on each view so the refresh subscription closes the window most recently
            // opened.
            _childWindow = RoleModuleTreeHelper.SelectWindow("FrmRecipExecuteDel");
            if (_childWindow != null)
            {
                // Published before ShowDialog, which blocks until the window closes; the payload
                // is the first matching package plus the row's registration id, recipe id and
                // TypeTokenCode.
                EventAggregatorInstance.Publish(new object[] { bsXdRp.FirstOrDefault(), ouRecipeDtl.MzRegId, ouRecipeDtl.RecipeId, ouRecipeDtl.TypeTokenCode }, "RecipeExecuteViewModel-医嘱明细");
                _childWindow.Topmost = true;
                _childWindow.ShowDialog();
            }
        }
        /// <summary>
        /// TextBox刷新
        /// </summary>
        protected override void Refresh()
        {
            // Clears every filter and reloads with clinic number 0 (no filter) and attached rows
            // hidden.
            InpClinicNo = string.Empty;
            PatName = string.Empty;
            Phone = string.Empty;
            IsCheckedYz = false;
            LoadData(0, "", "", true);
        }
        /// <summary>
        /// TextBox查找
        /// </summary>
        protected override void Search()
        {
            // A blank clinic number stays 0, meaning no filter; text such as "12a" fails TryParse
            // and stops the search with a prompt.
            int inpClinicNo = 0;
            if (!string.IsNullOrWhiteSpace(InpClinicNo) && !int.TryParse(InpClinicNo, out inpClinicNo))
            {
                FrmMessageRemind.Show("门诊号输入不正确！", "系统提示");
                return;
            }
            // The checkbox is inverted into checkNoAttach: ticked passes false, so attached
            // (executed) rows stay in the list, and unticked hides them.
            var isCheckedYz = !IsCheckedYz;
            LoadData(inpClinicNo, PatName, Phone, isCheckedYz);
        }

        /// <summary>
        /// 用户控件加载执行
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            //初始化数据   
            //为加载了页面就需要了列表，看具体查询
            if (CurrentPatient == null && parameter is FrameworkElement)
            {
                // With no current patient, a control hosted in a Panel removes itself and prompts
                // for a patient instead of loading. Any other parent falls through to loading, and
                // that load returns at once because no patient is set.
                FrameworkElement focusScope = parameter as FrameworkElement;
                if (focusScope.Parent is System.Windows.Controls.Panel)
                {
                    (focusScope.Parent as System.Windows.Controls.Panel).Children.Remove(focusScope);
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
                    return;
                }
            }
            InitControl();
            LoadData();
        }

        /// <summary>
        /// 用户控件卸载执行
        /// </summary>
        private void UserControlUnLoadedExecute()
        {
            // Empties the grid before Cleanup so the rows are gone when the control unloads.
            RecipeExecuteDtl.Clear();
            this.Cleanup();
        }

        /// <summary>
        /// 打印全部条码：静脉配置医嘱方案需求
        /// </summary>
        private void PrintAllItem(object parameter)
        {
            // Null does nothing. A collection prints labels for its drug rows (LsRepType 3) in one
            // batch; a single row prints one bottle label. Each printed row is first stamped with
            // the current patient's name, card number, sex, age and a birth date from the cached
            // active patients.
            if (parameter == null)
            {
                return;
            }
            //若点击一次，则打印集合中所有ObservableCollection类型的医嘱
            else if (parameter is ObservableCollection<OuRecipeDtl>)
            {
                //获得医嘱大类为药品的医嘱
                var medicalItem = (parameter as ObservableCollection<OuRecipeDtl>).Where(t => t.LsRepType == 3);
                //获得所有病人信息
                List<BsPatient> bsPatientList = UtilsLocCache.GetCache<BsPatient>(t => t.IsActive);
                // medicalItem is a deferred query over the same row objects, so the fields stamped
                // here are still present when ToList runs it again for printing.
                foreach (OuRecipeDtl item in medicalItem)
                {
                    item.PatName = CurrentPatient.PatientName;
                    item.CardNo = CurrentPatient.CardNo;
                    item.BirthDate = bsPatientList.FirstOrDefault(t => t.ID == CurrentPatient.PatId).BirthDate;
                    item.Sex = CurrentPatient.Sex;
                    item.Age = CurrentPatient.Age.ToString();
                }
                PrintHelper.PrintAll(medicalItem.ToList());
            }
            //若进行右键点击，则打印所选中医嘱
            else if (parameter is OuRecipeDtl)
            {
                // Right-click path: the birth date comes from the same cached active patient list,
                // matched by PatId.
                var bsBuilPatient = UtilsLocCache.GetCache<BsPatient>(t => t.IsActive);
                var medicalCollection = parameter as OuRecipeDtl;
                 
                medicalCollection.PatName = CurrentPatient.PatientName;
                medicalCollection.CardNo = CurrentPatient.CardNo;
                medicalCollection.BirthDate = bsBuilPatient.FirstOrDefault(t=>t.ID==CurrentPatient.PatId).BirthDate;
                medicalCollection.Sex = CurrentPatient.Sex;
                medicalCollection.Age = CurrentPatient.Age.ToString();
                PrintHelper.PrintBottleLable(medicalCollection);
            }
        }

        /// <summary>
        /// 执行医技项目
        /// </summary>
        private void CompletedExecute(object parameter)
        {
            //是否有修改权限
            if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "医嘱执行", "编辑")) {
                // Needs edit permission, an OuRecipeDtl parameter and a confirmed dialog before
                // anything is written.
                return;
            }
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            var ouRecipeDtl = (parameter as OuRecipeDtl);
            var msgResult = FrmMessageBox.ShowDialog(string.Format("确定完成项目:{0}？", ouRecipeDtl.ItemName));
            // Every item is confirmed by the dialog. For check items (type 1) the detail row is
            // saved only once none of its execute orders remain unexecuted.
            if (msgResult != true)
            {
                return;
            }
            // Marks the execute order done and returns the detail row stamped as completed but not
            // yet saved; null means either record was missing.
            var result = UpdateBsExecutiveorder(ouRecipeDtl);
            if (result == null)
            {
                return;
            }
            if (ouRecipeDtl.LsRepType != 1)
            {
                // Non-check items save the completed detail at once.
                DBClientService.Update(result);
                //药品检查项目状态
                if (ouRecipeDtl.LsRepType == 3)
                {
                    // Only non-group exam records for this detail are flagged as over and modified
                    // before being saved.
                    var tjItemRecodes = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID=@0", result.ID).FindAll(t => !t.IsGroup);
                    if (tjItemRecodes.Count > 0)
                    {
                        tjItemRecodes.ForEach(t => { t.IsOver = true; t.IsModify = true; });
                        DBClientService.Save(tjItemRecodes, false);
                    }
                }
            }
            else
            {
                // The filter takes the detail's ID as @0 and returns its execute orders not yet
                // executed.
                List<BsExecutiveorder> executive = DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid =@0 and !IsExecutive", result.ID);
                if (executive.Count == 0)
                {
                    DBClientService.Update(result);
                }
            }
        }

        /// <summary>
        /// 获取医嘱详细
        /// </summary>
        /// <param name="recipeDtlId"></param>
        /// <param name="completeTime"></param>
        /// <param name="execOperID"></param>
        /// <param name="isAttach"></param>
        /// <returns></returns>
        private OuRecipeDtl GetOuRecipeDtl(int recipeDtlId, DateTime completeTime, int execOperID, bool isAttach)
        {
            // Loads the detail by id and sets completion time, operator and attach flag in memory
            // only; callers decide whether to save. It returns null when the id is not found.
            OuRecipeDtl recipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(recipeDtlId);
            if (recipeDtl == null)
            {
                return null;
            }
            recipeDtl.CompleteTime = completeTime;
            recipeDtl.ExecOperID = execOperID;
            recipeDtl.IsAttach = isAttach;
            return recipeDtl;
        }
        /// <summary>
        /// 更新执行表
        /// </summary>
        private OuRecipeDtl UpdateBsExecutiveorder(OuRecipeDtl OuRecipeDtl)
        {
            //获取执行表
            BsExecutiveorder bsExecutiveorder = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(OuRecipeDtl.TypeTokenCode));
            // A missing execute order or detail (null or id 0) returns null, and callers then
            // stop.
            if (bsExecutiveorder == null || bsExecutiveorder.ID == 0)
            {
                return null;
            }
            // The detail is stamped with the current time, the current user and IsAttach true, the
            // values later copied to the grid row.
            OuRecipeDtl recipeDtl = GetOuRecipeDtl(OuRecipeDtl.RecipeDtlId, System.DateTime.Now, UserProfiles.UserID, true);
            if (recipeDtl == null || recipeDtl.ID == 0)
            {
                return null;
            }
            // DateTime.Now is read again here, so the order time can differ slightly from the
            // detail's CompleteTime.
            bsExecutiveorder.Executivetime = System.DateTime.Now;
            bsExecutiveorder.Executiveid = UserProfiles.UserID;
            bsExecutiveorder.IsExecutive = true;
            // The grid row is patched only when the execute order update succeeds, but the stamped
            // detail is returned either way for the caller to save.
            if (DBClientService.Update(bsExecutiveorder))
            {
                //改变UI时间和状态
                if (RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()) != null)
                {
                    // Each assignment finds the first row whose TypeTokenCode equals the execute
                    // order id; other rows with the same code are left unchanged.
                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).OverTime = recipeDtl.CompleteTime;
                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).IsAttach = recipeDtl.IsAttach;
                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).ExecOperID = recipeDtl.ExecOperID;
                    // Replacing the collection with a deep clone gives bindings a new collection,
                    // so the grid redraws the edited row.
                    this.RecipeExecuteDtl = Extension.DeepClone(RecipeExecuteDtl) as ObservableCollection<OuRecipeDtl>;
                }
            }//执行
            return recipeDtl;
        }

        /// <summary>
        /// 取消执行
        /// </summary>
        /// <param name="parameter"></param>
        private void CancelCompletedExecute(object parameter)
        {
            // Undoes completion. For non-check items the execute order and the detail are reset,
            // and drug items also clear their exam records. For check items (type 1) the detail is
            // saved back only when none of its execute orders are still executed. For example,
            // with two executed orders, cancelling one leaves the detail completed, and cancelling
            // the second resets it.
            if (parameter == null | !(parameter is OuRecipeDtl))
            {
                return;
            }
            // IsCanModify wraps the same permission check, so the inner test repeats it; the
            // handler stops only when edit access is denied.
            if (IsCanModify == false)
            {
                if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "医嘱执行", "编辑"))
                {
                    return;
                }
            }
            OuRecipeDtl ouRecipeDtl = parameter as OuRecipeDtl;
            if (ouRecipeDtl.LsRepType != 1)
            {
                //获取执行表
                BsExecutiveorder bsExecutiveorder = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(ouRecipeDtl.TypeTokenCode));
                if (bsExecutiveorder != null && bsExecutiveorder.ID != 0)
                {
                    // DateTime.MinValue, operator 0 and false mark an order as not executed; the
                    // detail is reset to the same values below.
                    bsExecutiveorder.Executivetime = System.DateTime.MinValue;
                    bsExecutiveorder.Executiveid = 0;
                    bsExecutiveorder.IsExecutive = false;
                    DBClientService.Update(bsExecutiveorder);
                }
                // The detail is reset and saved even when no execute order record was found.
                OuRecipeDtl recipeDtl = GetOuRecipeDtl(ouRecipeDtl.RecipeDtlId, System.DateTime.MinValue, 0, false);
                //更新状态
                if (DBClientService.Update(recipeDtl))
                {
                    //改变UI时间和状态
                    if (bsExecutiveorder != null && RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode ==
                        bsExecutiveorder.ID.ToString()) != null)
                    {
                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).OverTime = recipeDtl.CompleteTime;
                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).IsAttach = recipeDtl.IsAttach;
                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bsExecutiveorder.ID.ToString()).ExecOperID = recipeDtl.ExecOperID;
                        this.RecipeExecuteDtl = Extension.DeepClone(RecipeExecuteDtl) as ObservableCollection<OuRecipeDtl>;
                    }
                }
                // Drug items reopen their non-group exam records by setting IsOver back to false.
                if (ouRecipeDtl.LsRepType == 3)
                {
                    var tjItemRecodes = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID=@0", recipeDtl.ID).FindAll(t => !t.IsGroup).ToList();
                    if (tjItemRecodes.Count > 0)
                    {
                        tjItemRecodes.ForEach(t => { t.IsOver = false; t.IsModify = true; });
                        DBClientService.Save(tjItemRecodes, false);
                    }
                }
            }
            if (ouRecipeDtl.LsRepType == 1)
            {
                //更新医嘱结果集

                OuRecipeDtl recipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(ouRecipeDtl.RecipeDtlId);
                // The reset values for completion time, operator and attach flag are set in memory
                // here and saved only after the remaining-orders check below.
                if (recipeDtl.ID != 0)
                {
                    recipeDtl.CompleteTime = DateTime.MinValue;
                    recipeDtl.ExecOperID = 0;
                    recipeDtl.IsAttach = false;
                    // The same TypeTokenCode parse as above; the grid row is patched only if this
                    // order's update succeeds.
                    BsExecutiveorder bseexord = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(ouRecipeDtl.TypeTokenCode));
                    if (bseexord != null && bseexord.ID != 0)
                    {
                        bseexord.Executivetime = DateTime.MinValue;
                        bseexord.Executiveid = 0;
                        bseexord.IsExecutive = false;
                        if (DBClientService.Update(bseexord))
                        {
                            //改变UI时间和状态
                            if (RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()) != null)
                            {
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).OverTime = recipeDtl.CompleteTime;
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).IsAttach = recipeDtl.IsAttach;
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).ExecOperID = recipeDtl.ExecOperID;
                                this.RecipeExecuteDtl = Extension.DeepClone(RecipeExecuteDtl) as ObservableCollection<OuRecipeDtl>;
                            }
                        }
                    }
                    // Counts this detail's execute orders that are still executed after the reset
                    // above.
                    List<BsExecutiveorder> executive = DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid =@0 and IsExecutive", recipeDtl.ID);
                    if (executive.Count == 0)
                    {
                        DBClientService.Update(recipeDtl);
                    }

                }
            }

        }

        /// <summary>
        /// 打印条码
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintItemLabelCommandExecute(object parameter)
        {
            // Stamps the row with the current patient's details before printing one bottle label;
            // here the birth date comes from a direct database lookup by PatId rather than the
            // cache.
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            OuRecipeDtl ouRecipeDtl = parameter as OuRecipeDtl;
            ouRecipeDtl.PatName = CurrentPatient.PatientName;
            ouRecipeDtl.CardNo = CurrentPatient.CardNo;
            ouRecipeDtl.BirthDate = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).BirthDate;
            ouRecipeDtl.Sex = CurrentPatient.Sex;
            ouRecipeDtl.Age = CurrentPatient.Age.ToString();
            PrintHelper.PrintBottleLable(ouRecipeDtl);
        }

        /// <summary>
        /// 计划执行时间变化
        /// </summary>
        /// <param name="parameter"></param>
        private void PlanExecuteTimeChanged(object parameter)
        {
            // Keeps the planned time from falling before the time the order was entered; for
            // example, entered 09:00 and planned 08:30 snaps the plan back to 09:00.
            if (parameter is OuRecipeDtl == false)
            {
                return;
            }
            OuRecipeDtl ouRecipeDtl = parameter as OuRecipeDtl;
            if (ouRecipeDtl.PlanExecuteTime < ouRecipeDtl.InputTime)
            {
                FrmMessageRemind.Show("计划执行时间不能小于开具时间！");
                ouRecipeDtl.PlanExecuteTime = ouRecipeDtl.InputTime;
                // The clone replaces the collection so the grid shows the corrected time.
                RecipeExecuteDtl = Extension.DeepClone(RecipeExecuteDtl) as ObservableCollection<OuRecipeDtl>;
            }
        }

        /// <summary>
        /// 处理病人执行
        /// </summary>
        /// <param name="parameter"></param>
        private void DealPatExecute(object parameter)
        {
            // IsPatExecute already holds the new value when this runs, since declining flips it
            // back. Confirming sends the new value and planned time to the server, shows the
            // returned message and reloads.
            if (parameter is OuRecipeDtl == false)
            {
                return;
            }
            if (IsCanModify == false)
            {
                if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "医嘱执行", "编辑"))
                {
                    return;
                }
            }
            OuRecipeDtl ouRecipeDtl = parameter as OuRecipeDtl;
            bool? result = FrmMessageBox.ShowDialog(string.Format("【{0}】{1}病人执行？", ouRecipeDtl.ItemName, ouRecipeDtl.IsPatExecute ? "确认更改为" : "取消"));
            if (result == true)
            {
                ReturnValue msgReturn = OuClinicDiagnosis.DealPatExecute(ouRecipeDtl.RecipeDtlId, ouRecipeDtl.IsPatExecute, ouRecipeDtl.PlanExecuteTime);
                FrmMessageRemind.Show(msgReturn.ErrorMsg);
                // Reloads with default arguments, so any search filters in the text boxes are not
                // applied.
                GetPatientChargeInfo();
            }
            else
            {
                // Declining restores the previous flag, and the deep clone makes the grid show it
                // again.
                ouRecipeDtl.IsPatExecute = !ouRecipeDtl.IsPatExecute;
                this.RecipeExecuteDtl = Extension.DeepClone(RecipeExecuteDtl) as ObservableCollection<OuRecipeDtl>;
            }
        }

        /// <summary>
        /// 保存执行医嘱
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveExecute(object parameter)
        {
            // Requires a list and edit permission, then sends every row in the grid together with
            // the current user's ID.
            if (RecipeExecuteDtl == null)
            { return; }
            if (IsCanModify == false)
            {
                if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "医嘱执行", "编辑"))
                {
                    return;
                }
            }
            // Success is recognised only when the returned text equals the success message
            // exactly; any other text counts as failure.
            string msg = OuPatient.SaveOuRecipeDtl(RecipeExecuteDtl.ToList(), UserProfiles.UserID);
            FrmMessageRemind.Show(msg);
            if (msg == "保存成功！")
            {
                // On success, a notice naming the current patient is published on the
                // doctor-notification topic.
                EventAggregatorInstance.Publish(string.Format("【{0}】医嘱有误，请及时修改！", CurrentPatient.PatientName), "P2P通知医生修改医嘱");
            }
        }

        /// <summary>
        /// 体检添加日程
        /// </summary>
        /// <param name="parameter"></param>
        private void AddScheduleExecute(object parameter)
        {
            // After the permission check, it needs both a row and a selected patient, then opens
            // the schedule dialog modally.
            if (IsCanModify == false)
            {
                if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "医嘱执行", "编辑"))
                {
                    return;
                }
            }
            if (parameter == null || CurrentPatient == null)
            {
                return;
            }
            var currentItem = parameter as OuRecipeDtl;
            // Passes PatId, the registration ID, the row's ItemID, detail id and Days to the
            // schedule form.
            FrmSchedule frm = new FrmSchedule(CurrentPatient.PatId, CurrentPatient.ID, currentItem.ItemID, currentItem.RecipeDtlId, currentItem.Days);
            frm.ShowDialog();

        }

        /// <summary>
        /// 锁定解锁病人
        /// </summary>
        /// <param name="loc">锁定或解锁 false解锁 ; true锁定</param>
        public void LockPatient(bool loc)
        {
            //当前病人为空或病人ID为0返回
            if (CurrentPatient == null || CurrentPatient.PatId == 0)
                return;
            // Acts on CurrentPatient as it is at call time. Unlocking removes only a lock held by
            // the current user, leaving another user's lock in place, while locking calls Lock
            // without checking the holder.
            if (loc == false)
            {
                if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) == UserProfiles.UserID.ToString())
                {
                    KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                }
            }
            else
            {
                KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }

        }

        /// <summary>
        /// 获取病人费用信息，按执行时间进行排序
        /// </summary>
        public void GetPatientChargeInfo(int clinicNo = 0, string patName = "", string patPhone = "", bool checkNoAttach = true)
        {
            //若当前病人信息不存在，则直接返回
            if (CurrentPatient == null)
                return;
            // Returns at once with no current patient; otherwise the query and filtering run on a
            // background task, and errors are shown through FrmShowError.
            DispatcherHelper.Initialize();
            Task tsk = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Starts from the current patient's executable rows; a name or phone filter
                    // below replaces this list.
                    List<OuRecipeDtl> ouRecipeDtlList = OuClinicDiagnosis.GetExecuteOuRecipeDtl(CurrentPatient.ID).ToList<OuRecipeDtl>();
                    //若姓名或电话不为空
                    if (!string.IsNullOrWhiteSpace(patName) || !string.IsNullOrWhiteSpace(patPhone))
                    {
                        // Searches the registrations at the user's location for a patient matching
                        // the name and/or phone filters.
                        List<uspHisOuPatientQry> allRegister = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, "");
                        uspHisOuPatientQry patientQry = null;
                        // With both filters set, name and mobile must both match after trimming;
                        // with one set, only that field is compared.
                        if (!string.IsNullOrWhiteSpace(patName) && !string.IsNullOrWhiteSpace(patPhone))
                        {
                            patientQry = allRegister.FirstOrDefault(t => t.PatientName == patName.Trim() && t.Mobile == patPhone.Trim());
                        }
                        else if (!string.IsNullOrWhiteSpace(patName))
                        {
                            patientQry = allRegister.FirstOrDefault(t => t.PatientName == patName.Trim());
                        }
                        else if (!string.IsNullOrWhiteSpace(patPhone))
                        {
                            patientQry = allRegister.FirstOrDefault(t => t.Mobile == patPhone.Trim());
                        }
                        // With no matching registration the query runs for id 0 instead of the
                        // current patient.
                        ouRecipeDtlList = OuClinicDiagnosis.GetExecuteOuRecipeDtl(patientQry == null ? 0 : patientQry.ID).ToList<OuRecipeDtl>();
                    }
                    // The collection is replaced on every lookup, so an empty result clears the
                    // previous list.
                    if (checkNoAttach)
                    {
                        // Hides attached, that is executed, rows unless the caller asked to keep
                        // them.
                        ouRecipeDtlList = ouRecipeDtlList.FindAll(t => !t.IsAttach);
                    }
                    // A clinic number of 0 means no filter; Search with "1024" keeps only rows
                    // whose ClinicNo is 1024.
                    if (clinicNo != 0)
                    {
                        ouRecipeDtlList = ouRecipeDtlList.FindAll(t => t.ClinicNo == clinicNo);
                    }
                    // Rows are ordered by item type name, descending.
                    RecipeExecuteDtl = ouRecipeDtlList.OrderByDescending(t => t.ItemTypeName).ToObservableCollection<OuRecipeDtl>();
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }
        /// <summary>
        /// 加载数据（）
        /// </summary>
        private void LoadData(int clinicNo = 0, string patName = "", string patPhone = "", bool checkNoAttach = true)
        {
            // Thin wrapper so Refresh, Search and the loaded handler share one entry point into
            // GetPatientChargeInfo.
            GetPatientChargeInfo(clinicNo, patName, patPhone, checkNoAttach);
        }

        /// <summary>
        /// 初始化控件 
        /// </summary>
        protected override void InitControl()
        {
            // Reads all cost types from the local cache on a background task and assigns them
            // through the notifying MzFeetyList setter.
            Task tsk = Task.Factory.StartNew(() =>
            {
                //获取费用类型------缓存
                MzFeetyList = UtilsLocCache.GetCacheAll<BsMzFeety>(true);
            });
        }
        #endregion
    }
}
