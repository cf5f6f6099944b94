/*
 * Drives a WPF screen where staff execute outpatient order rows for the selected patient: it loads
 * the patient's UspOuRecipeDtl rows, marks them complete or undoes that, edits memos, flags
 * patient-side execution, prints labels, adds schedules and removes rows. Commands are built in
 * the constructor and Init, and most handlers take a grid row as the command parameter, write the
 * stored OuRecipeDtl, BsExecutiveorder or TjItemRecord records through DBClientService, then
 * replace RecipeExecuteDtl with a deep clone so the grid redraws. Rows load in
 * GetPatientChargeInfo on a background task and come back to the UI thread through
 * DispatcherHelper, while a BackgroundWorker fills the BsMzFeety cache alongside. The patient
 * arrives through EventAggregatorInstance messages and passes through the CurrentPatient setter,
 * which takes and releases a per-patient edit lock in KeyLockSetting keyed by PatId. LoadInit is
 * the entry point for loading and searching, and it needs CurrentPatient to be set first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.WebInterface;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// Keeps one current patient at a time; the print and save handlers read CurrentPatient's
    /// fields directly, so a patient must be selected before they run.
    /// </summary>
    public class RecipeExecuteViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for CurrentPatient; the setter assigns it only after its lock handling, so
        /// the LockPatient calls inside the setter still act on the outgoing patient.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// Filled by bw_DoWork from UtilsLocCache; it stays null until the first cache load
        /// finishes.
        /// </summary>
        private List<BsMzFeety> _lstMzFeety;

        /// <summary>
        /// Loads the BsMzFeety cache off the UI thread.
        /// </summary>
        public BackgroundWorker bw = new BackgroundWorker()
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };
        #region Command

        /// <summary>
        /// Bound to a row double-click; the handler opens the package detail dialog for the row,
        /// looked up by the row's Name.
        /// </summary>
        public ICommand GridDoubleCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand SearchAllCommand { get; private set; }
        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// 窗口加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 窗口卸载命令
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }
        /// <summary>
        /// 完成
        /// </summary>
        public ICommand CompleteClickCommand { get; private set; }
        /// <summary>
        /// 取消完成
        /// </summary>
        public ICommand CancelCompleteClickCommand { get; private set; }
        /// <summary>
        /// 打印标签
        /// </summary>
        public ICommand PrintItemLabelCommand { get; private set; }
        /// <summary>
        /// 计划执行时间
        /// </summary>
        public ICommand PlanExecuteTimeChangedCommand { get; private set; }
        /// <summary>
        /// 打印全部
        /// </summary>
        public ICommand PrintAllCommand { get; private set; }
        /// <summary>
        /// 病人执行
        /// </summary>
        public ICommand DealPatExecuteCommand { get; private set; }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// 备注
        /// </summary>
        public ICommand MemoTextChangedCommand { get; private set; }
        /// <summary>
        /// 添加日程
        /// </summary>
        public ICommand AddScheduleCommand { get; private set; }

        /// <summary>
        /// Bound to the row delete button; the handler only acts on rows with IsShow 0 that are not
        /// yet completed.
        /// </summary>
        public ICommand ButtonDeleteClickCommand1 { get; private set; }

        #endregion


        /// <summary>
        /// When true, SearchExecute also shows completed (IsAttach) rows, because it passes the
        /// negation of this value as checkNoAttach.
        /// </summary>
        private  Boolean _isCheckedYz = false;
        /// <summary>
        /// Plain property with no change notification; ResethExecute sets it back to false in code.
        /// </summary>
        public bool IsCheckedYz
        {
            get { return _isCheckedYz; }
            set { _isCheckedYz = value; }
        }

        /// <summary>
        /// Holds the dialog opened by GridDoubleExecute, so the refresh-list subscription in
        /// SubscribeInit can close it later.
        /// </summary>
        Window _childWindow = null;

        private int _dataGridSelectedIndex = 0;
        public int DataGridSelectedIndex
        {
            get { return _dataGridSelectedIndex; }
            set { _dataGridSelectedIndex = value; }
        }


        /// <summary>
        /// Name filter for searches; GetPatientChargeInfo compares it, trimmed, to PatientName in
        /// the register list.
        /// </summary>
        private string _patName = string.Empty;
        /// <summary>
        /// 病人姓名
        /// </summary>
        public string PatName
        {
            get { return _patName; }
            set { SetProperty(ref _patName, value); }
        }

        /// <summary>
        /// Kept as text for binding; SearchExecute parses it into an int clinic number, and a blank
        /// value means no clinic filter.
        /// </summary>
        private string _inpClinicNo = string.Empty;
        /// <summary>
        /// 门诊号
        /// </summary>
        public string InpClinicNo
        {
            get { return _inpClinicNo; }
            set { SetProperty(ref _inpClinicNo, value); }
        }


        /// <summary>
        /// 电话
        /// </summary>
        private string _phone = string.Empty;
        /// <summary>
        /// Phone filter for searches; GetPatientChargeInfo compares it, trimmed, to Mobile in the
        /// register list.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { SetProperty(ref _phone, value); }
        }

        /// <summary>
        /// 打开状态
        /// </summary>
        private bool _isOpened = false;
        /// <summary>
        /// Opening checks or takes the current patient's edit lock, and closing releases it when
        /// this user was editing.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {
                #region 打开状态
                //关闭状态为false时处理
                if (!value && CurrentPatient != null && CurrentPatient.PatId != 0 && IsInModify)
                {
                    LockPatient(false);
                }
                //打开状态为true时处理
                else if (value && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // Lock entries map the PatId string to the holding user's id as a string.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        string lockDictValue = KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString());
                        // When another user holds the lock, the prompt names that user, whose id
                        // must parse as an int, and IsInModify becomes false after the prompt
                        // whatever the answer.
                        if (lockDictValue != UserProfiles.UserID.ToString())
                        {
                            BsUser bs = DBClientService.GetModelByID<BsUser>(int.Parse(lockDictValue));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", bs.Name), "系统提示");
                            IsInModify = false;
                        }
                        else
                        {
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // Unlocked patient: this user takes the lock and the screen becomes
                        // editable.
                        LockPatient(true);
                        IsInModify = true;
                    }
                }
                #endregion
                // The value is stored after the lock work, so the change notification fires with
                // the lock state already settled.
                SetProperty(ref _isOpened, value);
            }
        }

        /// <summary>
        /// 录入权限
        /// </summary>
        public bool MyCanModify
        {
            // Evaluated on every read from the module, function and action names; each editing
            // handler reads it before any prompt or database write.
            get
            {
                if (!IsCanAccessThisModule("诊疗业务", "医嘱执行", "编辑"))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 当前就诊病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
            // Selecting a patient takes its edit lock unless another user holds it. Null or PatId
            // 0 only releases the outgoing patient's lock. The field is assigned directly, so
            // bindings to CurrentPatient get no change notification from this setter.
            set
            {
                if (value != null && value.PatId != 0)
                {
                    // The lock check runs on the incoming PatId while CurrentPatient still names
                    // the outgoing patient.
                    if (KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                    {
                        string lockDictValue = KeyLockSetting.GetLockDictValue(value.PatId.ToString());
                        // Held by another user: this user's lock on the outgoing patient is
                        // released and the incoming patient opens read-only.
                        if (lockDictValue != UserProfiles.UserID.ToString())
                        {
                            BsUser bs = DBClientService.GetModelByID<BsUser>(int.Parse(lockDictValue));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", bs.Name), "系统提示");
                            LockPatient(false);
                            IsInModify = false;
                        }
                        else
                        {
                            // Already held by this user: the old lock is dropped only when
                            // switching to a different patient, so reselecting the same patient
                            // keeps its lock.
                            if (CurrentPatient != null)
                            {
                                if (value.PatId != CurrentPatient.PatId)
                                    LockPatient(false);
                            }
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // Unlocked: the outgoing patient's lock is released first, then the
                        // incoming PatId is locked for this user.
                        LockPatient(false);
                        KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                        IsInModify = true;
                    }
                }
                else
                    LockPatient(false);
                _currentPatient = value;
                // A blank nurse name is filled from BsUser when a nurse id is present; an id that
                // finds no user leaves the name blank.
                if (_currentPatient != null && _currentPatient.NurseId != 0)
                {
                    if (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == "")
                    {
                        BsUser bsUser = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                        if (bsUser != null) _currentPatient.NurseName = bsUser.Name;
                    }
                }


            }
        }

        /// <summary>
        /// Assigned from the BackgroundWorker thread in bw_DoWork, so its change notification fires
        /// off the UI thread.
        /// </summary>
        public List<BsMzFeety> LstMzFeety
        {
            get
            {
                return _lstMzFeety;
            }
            set
            {
                SetProperty(ref _lstMzFeety, value);
            }
        }

        /// <summary>
        /// Grid rows; the handlers edit a row and then replace the whole collection with a deep
        /// clone, so bindings refresh through this setter.
        /// </summary>
        private ObservableCollection<UspOuRecipeDtl> _recipeExecuteDtl = new ObservableCollection<UspOuRecipeDtl>();
        public ObservableCollection<UspOuRecipeDtl> RecipeExecuteDtl
        {
            get
            {
                return _recipeExecuteDtl;
            }
            set
            {
                SetProperty(ref _recipeExecuteDtl, value);
            }
        }

        private List<KeyValuePair<int, string>> _recipeExecuteDtl1 = new List<KeyValuePair<int, string>>();
        public List<KeyValuePair<int, string>> RecipeExecuteDtl1
        {
            get
            {
                return _recipeExecuteDtl1;
            }
            set
            {
                SetProperty(ref _recipeExecuteDtl1, value);
            }
        }

        /// <summary>
        /// Scratch list that each SaveExecute call clears and refills with the stored records whose
        /// memo changed.
        /// </summary>
        private List<OuRecipeDtl> _recipeExecuteSave = new List<OuRecipeDtl>();
        public List<OuRecipeDtl> RecipeExecuteSave
        {
            get
            {
                return _recipeExecuteSave;
            }
            set
            {
                SetProperty(ref _recipeExecuteSave, value);
            }
        }


        /// <summary>
        /// All commands are created here, once.
        /// </summary>
        public RecipeExecuteViewModel()
        {
            // Starts read-only; IsInModify becomes true only once a patient lock is obtained or
            // found to belong to this user.
            IsInModify = false;
            // The load command is created here, before Init builds the remaining commands.
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            Init();
            // The work handler is attached here; LoadInit is what starts the worker.
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            // Subscribing comes last, because the publish request inside SubscribeInit can hand
            // back a patient at once and start a row load.
            SubscribeInit();
        }

        /// <summary>
        /// Runs on a worker thread and loads every cached BsMzFeety into LstMzFeety.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            LstMzFeety = UtilsLocCache.GetCacheAll<BsMzFeety>(true);

        }

        /// <summary>
        /// Creates the remaining commands; the completion and undo buttons map to
        /// CompleteClickExecute1 and CancelCompleteClickExecute1, which check permission first.
        /// </summary>
        private void Init()
        {
            UserControlUnLoadedCommand = new ViewModelCommand(parameter => UserControlUnLoadedExecute());
            CompleteClickCommand = new ViewModelCommand(parameter => CompleteClickExecute1(parameter));
            CancelCompleteClickCommand = new ViewModelCommand(parameter => CancelCompleteClickExecute1(parameter));
            PrintItemLabelCommand = new ViewModelCommand(parameter => PrintItemLabelCommandExecute(parameter));
            PlanExecuteTimeChangedCommand = new ViewModelCommand(parameter => PlanExecuteTimeChanged(parameter));
            DealPatExecuteCommand = new ViewModelCommand(parameter => DealPatExecute(parameter));
            SaveCommand = new ViewModelCommand(parameter => SaveExecute(parameter));
            PrintAllCommand = new ViewModelCommand(parameter => PrintAllItem(parameter));
            MemoTextChangedCommand = new ViewModelCommand(parameter => MemoTextChangedExecute(parameter));
            AddScheduleCommand = new ViewModelCommand(parameter => AddScheduleExecute(parameter));
            SearchCommand = new ViewModelCommand(parameter => SearchExecute(parameter));
            SearchAllCommand = new ViewModelCommand(parameter => SearchAllExecute(parameter));
            ResetCommand = new ViewModelCommand(parameter => ResethExecute(parameter));
            GridDoubleCommand = new ViewModelCommand(parameter => GridDoubleExecute(parameter));
            ButtonDeleteClickCommand1 = new ViewModelCommand(parameter => ButtonDeleteClickExecute(parameter));
        }


        /// <summary>
        /// Removes one unit of a row: the stored record's Totality drops by one. For Totality 3 the
        /// record is updated to 2; for Totality 1 it reaches 0 and the record is deleted. The grid
        /// row is removed in both cases, but only when the database call succeeds. A stored record
        /// that is not found gives no message.
        /// </summary>
        private void ButtonDeleteClickExecute(object parameter)
        {
            if (parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                // Only rows with IsShow 0 that are not completed may be removed.
                if (uspOuRecipeDtl.IsShow == 0 && !uspOuRecipeDtl.IsAttach)
                {
                    OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                    if (ouRecipeDtl != null)
                    {
                        ouRecipeDtl.Totality = ouRecipeDtl.Totality - 1;
                        if (ouRecipeDtl.Totality > 0)
                        {
                            if (DBClientService.Update(ouRecipeDtl))
                            {
                                FrmMessageRemind.Show("删除成功！", "系统提示");
                                RecipeExecuteDtl.Remove(uspOuRecipeDtl);
                            }
                            else
                            {
                                FrmMessageRemind.Show("删除失败！", "系统提示");
                            }
                        }
                        else
                        {
                            if (DBClientService.DeleteModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId) > 0)
                            {
                                FrmMessageRemind.Show("删除成功！", "系统提示");
                                RecipeExecuteDtl.Remove(uspOuRecipeDtl);
                            }
                            else
                            {
                                FrmMessageRemind.Show("删除失败！", "系统提示");
                            }
                        }
                    }
                }
                else
                {
                    // Rows with IsShow other than 0, and rows already completed, are refused with
                    // this one message.
                    FrmMessageRemind.Show("医生医嘱无法删除！", "系统提示");
                }
            }


        }

        /// <summary>
        /// Opens the package detail dialog for a row whose Name matches an active BsXdRp.
        /// </summary>
        private void GridDoubleExecute(object obj)
        {
            if (obj is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = obj as UspOuRecipeDtl;
                string strWhere = "Name = @0";
                // Inactive packages are dropped after the query, so a name that only matches
                // inactive ones is treated as missing.
                List<BsXdRp> l = (from BsXdRp t in DBClientService.GetList<BsXdRp>(strWhere, uspOuRecipeDtl.Name) where t.IsActive select t).ToList();
                if (!(l.Count > 0))
                {
                    FrmMessageRemind.Show("不存在此套餐！", "系统提示");
                    return;
                }
                // The window is looked up on each call and kept in _childWindow, where the refresh
                // subscription can close it.
                _childWindow = RoleModuleTreeHelper.SelectWindow("FrmRecipExecuteDel");
                if (_childWindow != null)
                {
                    // The payload order is fixed: package, MzRegId, RecipeId, TypeTokenCode. It is
                    // published before ShowDialog, which blocks until the dialog closes.
                    EventAggregatorInstance.Publish<object[]>(new object[] {l.FirstOrDefault(),
                        uspOuRecipeDtl.MzRegId,uspOuRecipeDtl.RecipeId,uspOuRecipeDtl.TypeTokenCode
                    }, "RecipeExecuteViewModel-医嘱明细");
                    _childWindow.Topmost = true;
                    _childWindow.ShowDialog();
                }
            }

        }


        /// <summary>
        /// Clears the filters and reloads with checkNoAttach true, so only the uncompleted rows of
        /// the current patient show.
        /// </summary>
        private void ResethExecute(object parameter)
        {
            InpClinicNo = string.Empty;
            PatName = string.Empty;
            Phone = string.Empty;
            IsCheckedYz = false;
            LoadInit(parameter, 0, "", "", true);
        }

        /// <summary>
        /// A blank clinic number stays 0, which GetPatientChargeInfo treats as no clinic filter;
        /// text such as "12a" stops with a message and no reload. With IsCheckedYz true,
        /// checkNoAttach is false and completed rows stay in the list.
        /// </summary>
        private void SearchExecute(object parameter)
        {
            int clinicNo = 0;
            if (!String.IsNullOrWhiteSpace(InpClinicNo))
            {
                if (!int.TryParse(InpClinicNo, out clinicNo))
                {
                    FrmMessageRemind.Show("门诊号输入不正确！", "系统提示"); return;
                }
            }
            LoadInit(parameter, clinicNo, PatName, Phone, !IsCheckedYz);
        }

        /// <summary>
        /// On load the parameter is the control itself, which LoadInit removes from its panel when
        /// no patient is selected.
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {
            LoadInit(parameter);
        }

        /// <summary>
        /// 订阅事件方法集合
        /// </summary>
        private void SubscribeInit()
        {
            // When the current patient is deleted elsewhere it is cleared here; deletions of other
            // patients are ignored.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", (PatId) =>
            {
                if (CurrentPatient != null)
                {
                    if (CurrentPatient.PatId == PatId)
                    {
                        // Clearing goes through the setter with null, which releases this user's lock.
                        CurrentPatient = null;
                    }
                }
            });
            // Shared patient handler: a null patient, or one with the current ID, changes nothing.
            // Any other patient goes through the setter, which takes the locks, and the rows
            // reload with no filters.
            Action<uspHisOuPatientQry> act = (usp) =>
            {
                if (usp != null)
                    if (CurrentPatient == null || CurrentPatient.ID != usp.ID)
                    {
                        CurrentPatient = usp;
                        GetPatientChargeInfo();
                    }
            };
            // Asks for the latest current patient and passes act as the reply callback, so a
            // patient already chosen elsewhere is picked up when the screen is built.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", act);
            // The same handler receives later patient changes from the charge screen.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前病人", act);

            // After the detail dialog saves, the rows reload with default filters and the dialog
            // is closed; when none was kept, a window is looked up by name before Close is called.
            EventAggregatorInstance.Subscribe<string>(this, "FrmNewRecipeExecuteViewModel-刷新列表", (cs) =>
            {
                GetPatientChargeInfo();
                if (_childWindow == null)
                {
                    _childWindow = RoleModuleTreeHelper.SelectWindow("FrmRecipExecuteDel");
                    _childWindow.Close();
                }
                else
                {
                    _childWindow.Close();
                }
            });


        }
        /// <summary>
        /// 被卸载窗口，取消相应的属性，解除对应的订阅事件
        /// </summary>
        private void UserControlUnLoadedExecute()
        {
            // Rows are cleared before Cleanup, so the grid holds no rows from this patient after
            // unload.
            RecipeExecuteDtl.Clear();
            this.Cleanup();
        }

        /// <summary>
        /// 打印全部
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintAllItem(object parameter)
        {
            // Accepts two parameter shapes. The grid's ObservableCollection prints all LsRepType 3
            // rows in one PrintAll call, while a List prints one bottle label per row. Patient
            // fields are stamped on each row first, with BirthDate read from BsPatient once per
            // row, so CurrentPatient must be set.
            if (parameter != null && parameter is ObservableCollection<UspOuRecipeDtl>)
            {
                ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtl = parameter as ObservableCollection<UspOuRecipeDtl>;
                // This is a filtered copy, so the grid collection keeps all its rows; the row
                // objects are shared, so the stamped patient fields also appear on the grid's
                // rows.
                uspOuRecipeDtl = (from t in uspOuRecipeDtl.ToList() where t.LsRepType == 3 select t).ToList().ToObservableCollection();
                foreach (UspOuRecipeDtl t in uspOuRecipeDtl)
                {
                    t.PatName = CurrentPatient.PatientName;
                    t.CardNo = CurrentPatient.CardNo;
                    t.BirthDate = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).BirthDate;
                    t.Sex = CurrentPatient.Sex;
                    t.Age = CurrentPatient.Age.ToString();
                }
                PrintHelper.PrintAll(uspOuRecipeDtl.ToList());
            }
            // List input reuses PrintItemLabelCommandExecute for each row, which does its own
            // stamping and BsPatient read per row.
            if (parameter != null && parameter is List<UspOuRecipeDtl>)
            {
                foreach (UspOuRecipeDtl uspOuRecipeDtl in parameter as List<UspOuRecipeDtl>)
                {
                    PrintItemLabelCommandExecute(uspOuRecipeDtl);
                }
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        /// <param name="parameter"></param>
        private void CompleteClickExecute(object parameter)
        {
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                bool? CanClose = FrmMessageBox.ShowDialog(string.Format("确定完成项目:{0}？", uspOuRecipeDtl.Name), "系统提示");
                if (CanClose == true)
                {
                    if (uspOuRecipeDtl.LsRepType != 3)
                    {
                        OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.TjItemCodeID);
                        if (ouRecipeDtl != null)
                        {
                            ouRecipeDtl.CompleteTime = DateTime.Now;
                            ouRecipeDtl.ExecOperID = UserProfiles.UserID;
                            ouRecipeDtl.IsAttach = true;
                        }
                        if (DBClientService.Update(ouRecipeDtl))
                        {
                            RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).OverTime = ouRecipeDtl.CompleteTime;
                            RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).IsAttach = ouRecipeDtl.IsAttach;
                            RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).ExecOperID = ouRecipeDtl.ExecOperID;
                            RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                        }


                    }
                    else
                    {
                        RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).OverTime = DateTime.Now;
                        RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).IsAttach = true;
                        RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).ExecOperID = UserProfiles.UserID;
                        RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                        List<nx<int, int>> lstRecipe = RecipeExecuteDtl.Where(e => e.LsRepType == 3).Select(e => new nx<int, int>(e.RecipeId, e.RecipeDtlId)).Distinct().ToList();
                        foreach (var lst in lstRecipe)
                        {
                            int count = RecipeExecuteDtl.ToList().Count(t => t.RecipeDtlId == lst.RecipeDtlId && !t.IsAttach);
                            if (count == 0)
                            {
                                OuRecipeDtl m = DBClientService.GetModelByID<OuRecipeDtl>(lst.RecipeDtlId);
                                m.ID = lst.RecipeDtlId;
                                m.IsAttach = true;
                                DBClientService.Update(m);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        /// <param name="parameter"></param>
        private void CompleteClickExecute1(object parameter)
        {
            // Marks one row complete after the permission check and a confirmation. Rows split by
            // LsRepType: type 1 completes the stored detail only once all its executive orders are
            // done, any other type completes it at once, and type 3 also closes its item records.
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                if (!MyCanModify)
                {
                    Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                // Only an explicit Yes proceeds; closing the box or answering No leaves the row
                // and the database unchanged.
                bool? CanClose = FrmMessageBox.ShowDialog(string.Format("确定完成项目:{0}？", uspOuRecipeDtl.Name), "系统提示");
                if (CanClose == true)
                {
                    if (uspOuRecipeDtl.LsRepType != 1)
                    {
                        // The stored detail is found by RecipeDtlId and the executive order by
                        // TypeTokenCode, which must hold an integer id or int.Parse throws.
                        OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                        BsExecutiveorder bseexord = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(uspOuRecipeDtl.TypeTokenCode));
                        if (ouRecipeDtl != null)
                        {
                            ouRecipeDtl.CompleteTime = DateTime.Now;
                            ouRecipeDtl.ExecOperID = UserProfiles.UserID;
                            ouRecipeDtl.IsAttach = true;
                            // When the order exists, it is stamped with the same time and user and
                            // written before the detail.
                            if (bseexord != null)
                            {
                                bseexord.Executivetime = DateTime.Now;
                                bseexord.Executiveid = UserProfiles.UserID;
                                bseexord.IsExecutive = true;
                                DBClientService.Update(bseexord);
                            }

                            if (DBClientService.Update(ouRecipeDtl))
                            {
                                // The grid row is matched by TypeTokenCode equal to the order id,
                                // so it is refreshed only when the detail update succeeded and the
                                // order was found.
                                if (bseexord != null && RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()) != null)
                                {
                                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).OverTime = ouRecipeDtl.CompleteTime;
                                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).IsAttach = ouRecipeDtl.IsAttach;
                                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).ExecOperID = ouRecipeDtl.ExecOperID;
                                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                                }
                            }

                            // Type 3 rows also mark each non-group TjItemRecord of the detail as
                            // over, and IsModify flags them for Save.
                            if (uspOuRecipeDtl.LsRepType == 3)
                            {
                                List<TjItemRecord> lstTiim = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID=@0", ouRecipeDtl.ID).Where(t => !t.IsGroup).ToList();
                                if (lstTiim != null)
                                {
                                    if (lstTiim.Count > 0)
                                    {
                                        lstTiim.ForEach(t =>
                                        {
                                            t.IsOver = true;
                                            t.IsModify = true;
                                        });
                                        DBClientService.Save(lstTiim, false);
                                    }
                                }
                            }
                        }


                    }
                    // LsRepType is not changed above, so a row runs only one of the two branches.
                    if (uspOuRecipeDtl.LsRepType == 1)
                    {
                        OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                        BsExecutiveorder bseexord = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(uspOuRecipeDtl.TypeTokenCode));
                        if (ouRecipeDtl != null)
                        {
                            ouRecipeDtl.CompleteTime = DateTime.Now;
                            ouRecipeDtl.ExecOperID = UserProfiles.UserID;
                            ouRecipeDtl.IsAttach = true;
                            if (bseexord != null)
                            {
                                bseexord.Executivetime = DateTime.Now;
                                bseexord.Executiveid = UserProfiles.UserID;
                                bseexord.IsExecutive = true;
                                // In this branch the grid row follows the order update rather than
                                // the detail update.
                                if (DBClientService.Update(bseexord))
                                {
                                    if (RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()) != null)
                                    {
                                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).OverTime = ouRecipeDtl.CompleteTime;
                                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).IsAttach = ouRecipeDtl.IsAttach;
                                        RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).ExecOperID = ouRecipeDtl.ExecOperID;
                                        RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                                    }
                                }
                            }

                            // Counts the orders of this detail still not executed, after the
                            // update above. Example: three orders with one left; completing it
                            // gives 0 and the detail is saved. Completing the first of three gives
                            // 2, and the detail's new values are not written.
                            int count = DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid =@0 and !IsExecutive", ouRecipeDtl.ID).Count;
                            if (count == 0)
                            {
                                DBClientService.Update(ouRecipeDtl);
                            }
                        }
                    }
                }
            }
        }




        private void ChargeSucceedSendSms()
        {
            OuHosInfo currentOuHosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
            var tasklogs = Task.Factory.StartNew(() =>
            {
                if (string.IsNullOrWhiteSpace(currentOuHosInfo.BookingTel) || currentOuHosInfo.BookingTel.Length != 11)
                {
                    FrmMessageRemind.Show("病人手机号码格式不正确，病人评价短信推送失败！", "提示");
                }
                else
                {
                    string strContent = string.Concat("尊敬的", currentOuHosInfo.Name, "：您于",
                            DateTime.Now.Date.ToString("yyyy-MM-dd"), "的医嘱已被执行 ,祝您生活愉快！");
                    SendMessage(currentOuHosInfo.BookingTel, strContent, "病人");
                    Thread.Sleep(1000);
                }
            }).ContinueWith((newTask) =>
            {
                BsPatient bsPatient = DBClientService.GetModelByID<BsPatient>(currentOuHosInfo.PatId);
                if (bsPatient.AdviserID != 0)
                {
                    BsUser user = DBClientService.GetModelByID<BsUser>(bsPatient.AdviserID);
                    if (string.IsNullOrWhiteSpace(user.Mobile) || user.Mobile.Length != 11)
                    {
                        FrmMessageRemind.Show("健康管理师的手机号码格式不正确，健康管理师评价短信推送失败！", "提示");
                    }
                    else
                    {
                        string strContent = string.Concat("尊敬的", user.Name,
                            "：病人(", currentOuHosInfo.Name, ")的医嘱已被执行 ,祝您生活愉快！");

                        SendMessage(user.Mobile, strContent, "健康管理师");
                    }
                }
                else
                {
                    FrmMessageRemind.Show("病人没有指定的健康管理师，健康管理师评价短信推送失败！", "提示");
                }


            });
        }

        /// <summary>
        /// 短信发送方法
        /// </summary>
        /// <param name="bookingTel"></param>
        /// <param name="strContent"></param>
        /// <param name="str"></param>
        private void SendMessage(string bookingTel, string strContent, string str)
        {
            try
            {
                UserInterface userInterface = new UserInterface();
                ReturnValue rValue = userInterface.EnableSmgNum();
                if (Convert.ToInt32(rValue.Returns) > 0)
                {
                    ReturnValue sendrValue = CommonServices.SendMessage(bookingTel, strContent, UserProfiles.LocationName);
                    if (sendrValue.ErrorCode == 0)
                    {
                        FrmMessageRemind.Show("发送短信至" + str + "成功");
                    }
                    else
                    {
                        FrmMessageRemind.Show("短信推送至" + str + "失败！", "提示");
                        return;
                    }
                }
                else
                {
                    FrmMessageRemind.Show("剩余短信数量不足，短信推送失败！", "提示");
                }
            }
            catch (Exception exc)
            {
                FrmMessageRemind.Show(exc.Message, "Error");
            }
        }

        /// <summary>
        /// 取消完成
        /// </summary>
        /// <param name="parameter"></param>
        private void CancelCompleteClickExecute(object parameter)
        {
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                OuRecipeDtl execute = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                if (execute.ExecOperID != UserProfiles.UserID)
                {
                    FrmMessageRemind.Show("您没有权限取消执行！"); return;
                }
                if (uspOuRecipeDtl.LsRepType != 3)
                {
                    OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.TjItemCodeID);
                    if (ouRecipeDtl != null)
                    {
                        ouRecipeDtl.CompleteTime = DateTime.Now;
                        ouRecipeDtl.ExecOperID = UserProfiles.UserID;
                        ouRecipeDtl.IsAttach = false;
                    }
                    if (DBClientService.Update(ouRecipeDtl))
                    {
                        RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).OverTime = ouRecipeDtl.CompleteTime;
                        RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).IsAttach = ouRecipeDtl.IsAttach;
                        RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).ExecOperID = ouRecipeDtl.ExecOperID;
                        RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                    }
                }
                else
                {
                    RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).OverTime = DateTime.Now;
                    RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).IsAttach = false;
                    RecipeExecuteDtl.First(t => t.Name == uspOuRecipeDtl.Name).ExecOperID = UserProfiles.UserID;
                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                    List<nx<int, int>> lstRecipe = RecipeExecuteDtl.Where(e => e.LsRepType == 3).Select(e => new nx<int, int>(e.RecipeId, e.RecipeDtlId)).Distinct().ToList();
                    foreach (var lst in lstRecipe)
                    {
                        int count = RecipeExecuteDtl.ToList().Count(t => t.RecipeDtlId == lst.RecipeDtlId && t.IsAttach);
                        if (count == 0)
                        {
                            OuRecipeDtl m = DBClientService.GetModelByID<OuRecipeDtl>(lst.RecipeDtlId);
                            m.ID = lst.RecipeDtlId;
                            m.IsAttach = false;
                            DBClientService.Update(m);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 取消完成
        /// </summary>
        /// <param name="parameter"></param>
        private void CancelCompleteClickExecute1(object parameter)
        {
            // Undoes a completion with the same LsRepType split as CompleteClickExecute1,
            // resetting times to DateTime.MinValue, the executor to 0 and the flags to false;
            // unlike completion, it asks no confirmation.
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                if (!MyCanModify)
                {
                    Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                OuRecipeDtl execute = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                if (uspOuRecipeDtl.LsRepType != 1)
                {
                    OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                    BsExecutiveorder bseexord = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(uspOuRecipeDtl.TypeTokenCode));
                    if (ouRecipeDtl != null)
                    {
                        // The cleared values, not the current time and user, are what mark a
                        // detail as not done.
                        ouRecipeDtl.CompleteTime = DateTime.MinValue;
                        ouRecipeDtl.ExecOperID = 0;
                        ouRecipeDtl.IsAttach = false;
                        if (bseexord != null)
                        {
                            bseexord.Executivetime = DateTime.MinValue;
                            bseexord.Executiveid = 0;
                            bseexord.IsExecutive = false;
                            DBClientService.Update(bseexord);
                        }
                        if (DBClientService.Update(ouRecipeDtl))
                        {
                            if (bseexord != null && RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()) != null)
                            {
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).OverTime = ouRecipeDtl.CompleteTime;
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).IsAttach = ouRecipeDtl.IsAttach;
                                RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).ExecOperID = ouRecipeDtl.ExecOperID;
                                RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                            }
                        }
                        // Type 3 rows reopen their non-group TjItemRecords by clearing IsOver.
                        if (uspOuRecipeDtl.LsRepType == 3)
                        {
                            List<TjItemRecord> lstTiim = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID=@0", ouRecipeDtl.ID).Where(t => !t.IsGroup).ToList();
                            if (lstTiim != null)
                            {
                                if (lstTiim.Count > 0)
                                {
                                    lstTiim.ForEach(t =>
                                    {
                                        t.IsOver = false;
                                        t.IsModify = true;
                                    });
                                    DBClientService.Save(lstTiim, false);
                                }
                            }
                        }
                    }



                }
                // Type 1 handling mirrors completion: the order is reset first and the detail
                // depends on what the other orders hold.
                if (uspOuRecipeDtl.LsRepType == 1)
                {
                    OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                    BsExecutiveorder bseexord = DBClientService.GetModelByID<BsExecutiveorder>(int.Parse(uspOuRecipeDtl.TypeTokenCode));
                    if (ouRecipeDtl != null)
                    {
                        ouRecipeDtl.CompleteTime = DateTime.MinValue;
                        ouRecipeDtl.ExecOperID = 0;
                        ouRecipeDtl.IsAttach = false;
                        if (bseexord != null)
                        {
                            bseexord.Executivetime = DateTime.MinValue;
                            bseexord.Executiveid = 0;
                            bseexord.IsExecutive = false;
                            if (DBClientService.Update(bseexord))
                            {
                                if (RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()) != null)
                                {
                                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).OverTime = ouRecipeDtl.CompleteTime;
                                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).IsAttach = ouRecipeDtl.IsAttach;
                                    RecipeExecuteDtl.FirstOrDefault(t => t.TypeTokenCode == bseexord.ID.ToString()).ExecOperID = ouRecipeDtl.ExecOperID;
                                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                                }
                            }
                        }
                        // Counts the orders of this detail that are still executed; the detail is
                        // reset only when none remain. Example: two executed orders; undoing one
                        // leaves 1 and the stored detail stays complete, while undoing the second
                        // gives 0 and the detail is reset.
                        int count = DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid =@0 and IsExecutive", ouRecipeDtl.ID).Count;
                        if (count == 0)
                        {
                            DBClientService.Update(ouRecipeDtl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 打印标签
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintItemLabelCommandExecute(object parameter)
        {
            // Writes patient name, card number, birth date, sex and age onto the row object itself
            // before printing, so the grid row keeps them afterward; CurrentPatient must be set.
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                uspOuRecipeDtl.PatName = CurrentPatient.PatientName;
                uspOuRecipeDtl.CardNo = CurrentPatient.CardNo;
                uspOuRecipeDtl.BirthDate = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).BirthDate;
                uspOuRecipeDtl.Sex = CurrentPatient.Sex;
                uspOuRecipeDtl.Age = CurrentPatient.Age.ToString();
                PrintHelper.PrintBottleLable(uspOuRecipeDtl);
            }
        }

        /// <summary>
        /// 计划执行时间
        /// </summary>
        /// <param name="parameter"></param>
        private void PlanExecuteTimeChanged(object parameter)
        {
            // Keeps the planned time no earlier than the input time. Example: input 09:00 with
            // plan 08:30 shows a message and resets the plan to 09:00; a plan equal to the input
            // time is accepted.
            if (parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                if (uspOuRecipeDtl.PlanExecuteTime < uspOuRecipeDtl.InputTime)
                {
                    FrmMessageRemind.Show("计划执行时间不能小于开具时间！");
                    uspOuRecipeDtl.PlanExecuteTime = uspOuRecipeDtl.InputTime;
                    // The row was changed in place, so the collection is replaced with a clone to
                    // make the grid show the reset value.
                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                }
            }
        }

        /// <summary>
        /// 病人执行
        /// </summary>
        /// <param name="parameter"></param>
        private void DealPatExecute(object parameter)
        {
            // The row's IsPatExecute already holds the value the user just toggled, and the prompt
            // wording is chosen from that value.
            if (parameter is UspOuRecipeDtl)
            {
                if (!MyCanModify)
                {
                    Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                bool? CanClose = FrmMessageBox.ShowDialog(string.Format("【{0}】{1}病人执行？", uspOuRecipeDtl.Name, uspOuRecipeDtl.IsPatExecute ? "确认更改为" : "取消"), "系统提示");
                if (CanClose == true)
                {
                    // The server call gets the new flag and the planned time. Its message is shown
                    // whatever the result, and the rows reload with no search filters.
                    ReturnValue r = OuClinicDiagnosis.DealPatExecute(uspOuRecipeDtl.RecipeDtlId, uspOuRecipeDtl.IsPatExecute, uspOuRecipeDtl.PlanExecuteTime);
                    FrmMessageRemind.Show(r.ErrorMsg);
                    GetPatientChargeInfo();
                }
                else
                {
                    // On cancel the toggle is undone in memory only, and the grid is redrawn by
                    // cloning.
                    uspOuRecipeDtl.IsPatExecute = !uspOuRecipeDtl.IsPatExecute;
                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                }
            }

        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveExecute(object parameter)
        {
            // Saves the memos typed in the grid in one batch. Only rows with a non-blank memo that
            // differs from the stored record are written, so a memo cleared in the grid is not
            // written by this method.
            if (RecipeExecuteDtl != null)
            {
                if (!MyCanModify)
                {
                    Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                List<UspOuRecipeDtl> lstUspOuRecipeDtl = new List<UspOuRecipeDtl>();
                lstUspOuRecipeDtl = RecipeExecuteDtl.Where(t => !string.IsNullOrWhiteSpace(t.Memo)).ToList();
                if (lstUspOuRecipeDtl.Count > 0)
                {
                    RecipeExecuteSave.Clear();
                    OuRecipeDtl ordredtl = new OuRecipeDtl();
                    foreach (UspOuRecipeDtl item in lstUspOuRecipeDtl)
                    {
                        OuRecipeDtl recipeExecute = DBClientService.GetModelByID<OuRecipeDtl>(item.RecipeDtlId);
                        if (recipeExecute != null)
                        {
                            if (item.Memo != recipeExecute.Memo)
                            {
                                // The loaded record is changed in place and queued, with memo,
                                // memo operator and IsPatExecute copied from the row; IsModify
                                // marks it for Save.
                                ordredtl = recipeExecute;
                                ordredtl.Memo = item.Memo;
                                ordredtl.MemoOperID = UserProfiles.UserID;
                                ordredtl.IsPatExecute = item.IsPatExecute;
                                ordredtl.IsModify = true;
                                RecipeExecuteSave.Add(ordredtl);
                            }
                        }
                    }
                    if (RecipeExecuteSave.Count > 0)
                    {
                        // After a successful save, a notification naming the patient is published
                        // for the doctor; nothing is published when no memo changed or the save
                        // fails.
                        if (DBClientService.Save(RecipeExecuteSave, false))
                        {
                            FrmMessageRemind.Show("保存成功！");
                            EventAggregatorInstance.Publish(string.Format("【{0}】医嘱有误，请及时修改！",
                                CurrentPatient.PatientName), "P2P通知医生修改医嘱");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        /// <param name="parameter"></param>
        private void MemoTextChangedExecute(object parameter)
        {
            // Writes the memo as it changes, with this user as memo operator. After a successful
            // update, the grid row with the same RecipeDtlId gets the memo and the collection is
            // cloned to redraw.
            if (parameter != null)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                // The stored row is looked up by RecipeDtlId, as in the other handlers.
                OuRecipeDtl ouRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                if (ouRecipeDtl != null)
                {
                    ouRecipeDtl.Memo = uspOuRecipeDtl.Memo;
                    ouRecipeDtl.MemoOperID = UserProfiles.UserID;
                }
                if (DBClientService.Update(ouRecipeDtl))
                {
                    RecipeExecuteDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).Memo = uspOuRecipeDtl.Memo;
                    RecipeExecuteDtl = RecipeExecuteDtl.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                }
            }
        }

        /// <summary>
        /// 添加日程
        /// </summary>
        /// <param name="parameter"></param>
        private void AddScheduleExecute(object parameter)
        {
            // The permission check runs before the null checks, so a user without rights gets the
            // message even with no row or patient.
            if (!MyCanModify)
            {
                Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (parameter != null && CurrentPatient != null)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                // The schedule dialog gets PatId and the visit ID from the current patient and the
                // item, detail id and Days from the row; it is modal, so the handler returns after
                // it closes.
                FrmSchedule frmSchedule = new FrmSchedule(CurrentPatient.PatId, CurrentPatient.ID, uspOuRecipeDtl.ItemID, uspOuRecipeDtl.RecipeDtlId, uspOuRecipeDtl.Days);
                frmSchedule.ShowDialog();
            }
        }

        /// <summary>
        /// Works only on CurrentPatient; a null patient or PatId 0 does nothing. Unlocking removes
        /// the entry only when this user holds it, while locking calls Lock with this user's id
        /// without checking the current holder.
        /// </summary>
        public void LockPatient(bool loc)
        {
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                if (!loc)
                {
                    if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) == UserProfiles.UserID.ToString())
                    {
                        KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                    }
                }
                else
                    KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }

        /// <summary>
        /// Loads the current patient's rows on a background task and swaps them into
        /// RecipeExecuteDtl on the UI thread. patName and patPhone must not be null, because they
        /// are trimmed. Does nothing when no patient is selected.
        /// </summary>
        public void GetPatientChargeInfo(int clinicNo = 0, string patName = "", string patPhone = "", bool checkNoAttach = true)
        {
            if (CurrentPatient == null) return;
            // Called on the calling thread before the task starts, because the result is handed
            // back through CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();
            var tasklogs = Task.Factory.StartNew(() =>
            {
                try
                {
                    List<UspOuRecipeDtl> RecipeDtl = OuClinicDiagnosis.GetExecuteOuRecipeDtl(CurrentPatient.ID).ToList();
                    // A name or phone filter replaces the current patient's rows with those of the
                    // first registration in this location's register list that matches. The match
                    // uses both fields when both are given, or else whichever one is given.
                    if (!string.IsNullOrEmpty(patName.Trim()) || !string.IsNullOrEmpty(patPhone.Trim()))
                    {
                        var lstRegistInfo = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, "");
                        uspHisOuPatientQry registInfo = null;
                        if (!string.IsNullOrWhiteSpace(patName) && !string.IsNullOrWhiteSpace(patPhone))
                        {
                            registInfo = lstRegistInfo.FirstOrDefault(t => t.PatientName == patName.Trim() && t.Mobile == patPhone.Trim());
                        }
                        else if (!string.IsNullOrWhiteSpace(patName))
                        {
                            registInfo = lstRegistInfo.FirstOrDefault(t => t.PatientName == patName.Trim());
                        }
                        else if (!string.IsNullOrWhiteSpace(patPhone))
                        {
                            registInfo = lstRegistInfo.FirstOrDefault(t => t.Mobile == patPhone.Trim());
                        }
                        // With no matching registration, the rows are loaded for ID 0 instead of
                        // the current patient.
                        RecipeDtl = OuClinicDiagnosis.GetExecuteOuRecipeDtl(registInfo == null ? 0 : registInfo.ID).ToList();
                    }

                    // Filters apply only to a non-empty list: checkNoAttach drops completed rows,
                    // and a nonzero clinicNo keeps only matching rows, for example 1024 keeps only
                    // rows with ClinicNo 1024.
                    if (RecipeDtl.Count > 0)
                    {
                        if (checkNoAttach) RecipeDtl = RecipeDtl.FindAll(t => !t.IsAttach);
                        if (clinicNo != 0)
                            RecipeDtl = RecipeDtl.FindAll(t => t.ClinicNo == clinicNo);
                    }
                    // Rows are ordered by ItemTypeName descending, so rows of one item type stay
                    // together.
                    RecipeDtl = RecipeDtl.OrderByDescending(t => t.ItemTypeName).ToList();
                    // The collection is replaced on the UI thread. If anything above throws,
                    // FrmShowError shows it and the previous rows stay in place.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        RecipeExecuteDtl = RecipeDtl.ToObservableCollection();
                    });
                }
                catch (Exception ex)
                {
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                }
            });

        }

        /// <summary>
        /// Keeps the name and phone filters, but drops the clinic filter and shows completed rows
        /// too.
        /// </summary>
        private void SearchAllExecute(object obj)
        {
            LoadInit(obj, 0, PatName, Phone, false);
        }

        /// <summary>
        /// Entry point for loading and searching. With no patient and a control as parameter, the
        /// control is taken out of its Panel parent and the user is asked to pick a patient; a
        /// control without a Panel parent is left in place with no message. With no patient and any
        /// other parameter, the else branch runs and GetPatientChargeInfo returns at once.
        /// </summary>
        public void LoadInit(object parameter, int clinicNo = 0, string patName = "", string patPhone = "", Boolean checkNoAttach = true)
        {
            if (CurrentPatient == null && parameter is FrameworkElement)
            {
                FrameworkElement selfUserControl = parameter as FrameworkElement;
                if (selfUserControl.Parent is System.Windows.Controls.Panel)
                {
                    (selfUserControl.Parent as System.Windows.Controls.Panel).Children.Remove(selfUserControl);
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
                }
            }
            else
            {
                // RunWorkerAsync throws InvalidOperationException while bw is still busy, so it
                // is started only when no previous cache load is running.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
                // The row load starts whether or not the worker was busy; the two loads run
                // independently of each other.
                GetPatientChargeInfo(clinicNo, patName, patPhone, checkNoAttach);
            }

        }
    }
}
