/*
 * View model for a nurse execution sheet. When the view reports a newly chosen patient with a
 * positive visit ID, it tries to lock that patient, stores it in HosInfoCache and loads the
 * visit's execution rows on a background task. Those rows are sorted, and the first row of each
 * group is flagged for printing. Save and cancel both build an OuExecute record, rework the row's
 * memo text, send both to the service, show its message and reload the rows. Print commands pass
 * HosInfoCache and all rows, or one group's rows, to PrintHelper. Unloading the view releases the
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;

using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;

using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Model.Custom;
using System.Windows;
using AlneDor.Utilities;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 护士执行单ViewModel
    /// </summary>
    public class FrmExecuteViewModel : ViewModelBase
    {
        #region 构造函数
        /// <summary>
        /// 护士执行单ViewModel构造函数
        /// </summary>
        public FrmExecuteViewModel()
        {
            // Commands are created in the constructor so they already exist when the view binds to
            // them.
            InitCommand();
        }

        #endregion


        #region 属性

        #region 自定义属性

        /// <summary>
        /// The collection is never edited in place by the loader; GetExecuteList builds a new one
        /// on its worker task and replaces the whole instance through the property setter.
        /// </summary>
        private ObservableCollection<UspOuExecuteQry> _uspOuExecuteQryObservableCollection;

        /// <summary>
        /// 执行单表格数据源
        /// </summary>
        public ObservableCollection<UspOuExecuteQry> UspOuExecuteQryObservableCollection
        {
            get { return _uspOuExecuteQryObservableCollection; }
            set
            {
                SetProperty(ref _uspOuExecuteQryObservableCollection, value);
            }
        }

        /// <summary>
        /// 患者信息
        /// </summary>
        public OuHosInfoCache HosInfoCache
        {
            get { return _hosInfoCache; }
            set
            {
                SetProperty(ref _hosInfoCache, value);
            }
        }

        /// <summary>
        /// 忙碌指示器
        /// </summary>
        public KeyValuePair<bool, string> BusyIndicatorPair
        {
            get
            {
                return _busyIndicatorPair;
            }
            set
            {
                SetProperty(ref _busyIndicatorPair, value);
            }
        }

        #endregion

        #endregion


        #region 命令
       
        public ICommand GetOuHosInfoEnterOrDoubleClickCommand { get; private set; }
        public ICommand SaveOrModifyClickCommand { get; private set; }
        public ICommand CancelExecuteClickCommand { get; private set; }
        public ICommand PrintBillClickCommand { get; private set; }
        public ICommand UnloadedCommand { get; private set; }
        public ICommand PrintLableClickCommand { get; private set; }

        #endregion


        #region 变量

        #region 自定义变量

        /// <summary>
        /// Starts as an empty instance rather than null, so CheckPatient's comparison and
        /// Unloaded's PatId read work before any patient has been chosen.
        /// </summary>
        private OuHosInfoCache _hosInfoCache = new OuHosInfoCache();
        /// <summary>
        /// Key is the busy flag and Value the message shown. GetExecuteList sets it to true when
        /// loading starts and back to false in its finally block.
        /// </summary>
        private KeyValuePair<bool, string> _busyIndicatorPair = new KeyValuePair<bool, string>(false, string.Empty);

        #endregion

        #endregion


        #region 方法

        #region  初始化方法

        private void InitCommand()
        {
            this.GetOuHosInfoEnterOrDoubleClickCommand = new ViewModelCommand(parameter =>
            {
                // The parameter is cast with as, so the handler only acts when the view passes an
                // EventInformation whose EventArgs carry an OuHosInfoCache change.
                this.GetOuHosInfoEnterOrDoubleClickExecute(parameter as EventInformation<EventArgs>);
            });
            this.SaveOrModifyClickCommand = new ViewModelCommand(parameter =>
            {
                // Save and cancel both end in SaveOrModify. Save uses the default status 3 and
                // cancel passes status 1.
                this.SaveOrModifyClickExecute(parameter);
            });
            this.CancelExecuteClickCommand = new ViewModelCommand(parameter =>
            {
                this.CancelClickExecute(parameter);
            });
            this.UnloadedCommand = new ViewModelCommand(parameter =>
            {
                this.Unloaded();
            });
            this.PrintBillClickCommand = new ViewModelCommand(parameter =>
            {
                PrintBillClickExecute(parameter);
            });
            this.PrintLableClickCommand = new ViewModelCommand(parameter =>
            {
                PrintLableClickExecute(parameter);
            });
        }

        #endregion

        #region 自定义方法
        private void GetOuHosInfoEnterOrDoubleClickExecute(EventInformation<EventArgs> e)
        {
            if (e.EventArgs is RoutedPropertyChangedEventArgs<OuHosInfoCache>)
            {
                var routedPropertyChanged = e.EventArgs as RoutedPropertyChangedEventArgs<OuHosInfoCache>;

                // A change to a patient whose ID is zero or negative is ignored entirely: no lock
                // is taken, nothing is stored and nothing is reloaded.
                if (routedPropertyChanged.NewValue.ID > 0)
                {
                    //先锁定患者，再加载患者信息
                    CheckPatient(routedPropertyChanged);
                    // HosInfoCache is assigned only after CheckPatient, because CheckPatient
                    // compares the new PatId against the previously selected patient.
                    HosInfoCache = routedPropertyChanged.NewValue;
                    GetExecuteList(routedPropertyChanged.NewValue);
                }
            }
        }

        /// <summary>
        /// 校验患者更换
        /// </summary>
        private void CheckPatient(RoutedPropertyChangedEventArgs<OuHosInfoCache> changedEventArgs)
        {
            //同一个病人不做锁定
            if (HosInfoCache != null && HosInfoCache.PatId == changedEventArgs.NewValue.PatId)
            {
                // Reselecting the same patient skips the lock call, so the lock taken earlier
                // stays in force.
                return;
            }

            // The lock outcome is stored only in IsInModify. The caller goes on to store the
            // patient and load its rows whether or not the lock succeeded.
            LockInfoReturnResult result = KeyLockSetting.AutoLockValue(changedEventArgs.NewValue.PatId, UserProfiles.UserID);
            IsInModify = result.CanModify;
            if (!result.CanModify)
            {
                FrmMessageRemind.Show(result.Message, "系统提示");
                return;
            }
        }

        /// <summary>
        /// 获取医嘱集合
        /// </summary>
        /// <param name="ouHosInfoCache">病人信息</param>
        private void GetExecuteList(OuHosInfoCache ouHosInfoCache)
        {
            //开启忙碌指示器
            BusyIndicatorPair = new KeyValuePair<bool, string>(true, "正在加载数据中...");
            DispatcherHelper.Initialize();
            // The query and the row mapping run on a thread-pool task so the view stays
            // responsive; rows are collected in a local collection and published only at the end.
            Task.Factory.StartNew(() =>
            {
                ObservableCollection<UspOuExecuteQry> uspOuExecuteQryObservableCollection = new ObservableCollection<UspOuExecuteQry>();
                try
                {
                    //查询信息
                    if (ouHosInfoCache == null || ouHosInfoCache.ID == 0)
                    {
                        // Returning here leaves the lambda, but the finally block still runs. The
                        // grid therefore gets an empty collection and the busy indicator is
                        // cleared.
                        return;
                    }
                    List<UspOuExecute> uspOuExecuteList = AlneDor.Config.Service.OuPatient.GetExecuteDtlList(ouHosInfoCache.ID);
                    if ((uspOuExecuteList == null) || (uspOuExecuteList.Count == 0))
                    {
                        return;
                    }
                    foreach (UspOuExecute uspOuExecute in uspOuExecuteList)
                    {
                        var newUsp = GetUspOuExecuteQryFormUspOuExecute(ouHosInfoCache.ID, uspOuExecute);
                        uspOuExecuteQryObservableCollection.Add(newUsp);
                    }

                    if (uspOuExecuteQryObservableCollection.Count > 0)
                    {
                        // Rows are ordered by GroupNum, then ItemName, NDay and NTime. For
                        // example, rows from groups 2, 1, 1 become 1, 1, 2, and within group 1 the
                        // rows are ordered by name and then by day and time.
                        uspOuExecuteQryObservableCollection = new ObservableCollection<UspOuExecuteQry>(
                            uspOuExecuteQryObservableCollection.OrderBy(t => t.GroupNum).ThenBy(m => m.ItemName).ThenBy(m => m.NDay).ThenBy(m => m.NTime));
                        // Group numbers are taken from the service list. Every service row was
                        // converted above, so each group is present in the sorted collection. For
                        // groups {1, 1, 2}, arr is [1, 2].
                        int[] arr = uspOuExecuteList.Select(dtl => dtl.GroupNum).Distinct().ToArray();
                        foreach (int GroupNo in arr)
                        {
                            // Only the first row of each group in sorted order gets IsPrint =
                            // true. With groups [1, 1, 2], that is the first and the third row.
                            uspOuExecuteQryObservableCollection.Where(t => t.GroupNum == GroupNo).FirstOrDefault().IsPrint = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the query or the mapping replaces partial results with an
                    // empty collection before the error dialog is shown.
                    uspOuExecuteQryObservableCollection = new ObservableCollection<UspOuExecuteQry>();
                    FrmShowError.Show(ex);
                }
                finally
                {
                    // The property is assigned from the worker thread, also when the visit has no
                    // rows or an error occurred, so the grid never keeps the previous patient's rows.
                    UspOuExecuteQryObservableCollection = uspOuExecuteQryObservableCollection;
                    //关闭忙碌指示器
                    BusyIndicatorPair = new KeyValuePair<bool, string>(false, string.Empty);
                }
            });
        }

        /// <summary>
        /// Skin-test rows get the skin-test label appended to the item name and used in place of
        /// spec, unit and usage, "1次" as frequency, and an empty drip rate. OldResult is seeded
        /// with Result so SaveOrModify can tell whether the result was edited.
        /// </summary>
        private UspOuExecuteQry GetUspOuExecuteQryFormUspOuExecute(int mzRegId, UspOuExecute uspOuExecute)
        {
            UspOuExecuteQry uspOuExecuteQry = new UspOuExecuteQry()
            {
                ID = uspOuExecute.ID,
                MzRegId = mzRegId,
                RecipeDtlId = uspOuExecute.RecipeDtlId,
                ItemId = uspOuExecute.ItemId,
                GroupNum = uspOuExecute.GroupNum,
                IsSkinTest = uspOuExecute.IsSkinTest,
                ItemName = uspOuExecute.ItemName + (uspOuExecute.IsSkinTest ? "皮试" : string.Empty),
                NDay = uspOuExecute.NDay,
                NTime = uspOuExecute.NTime,
                Spec = uspOuExecute.IsSkinTest ? "皮试" : uspOuExecute.Spec,
                DrugFormName = uspOuExecute.DrugFormName,
                Dosage = uspOuExecute.Dosage,
                UnitTake = uspOuExecute.IsSkinTest ? "皮试" : uspOuExecute.UnitTakeName,
                Usage = uspOuExecute.IsSkinTest ? "皮试" : uspOuExecute.UsageName,
                Frequency = uspOuExecute.IsSkinTest ? "1次" : uspOuExecute.FrequencyName,
                DripRates = uspOuExecute.IsSkinTest ? string.Empty : uspOuExecute.DripRates,
                Result = uspOuExecute.Result,
                OldResult = uspOuExecute.Result,
                Memo = uspOuExecute.Memo,
                Status = uspOuExecute.Status,
                OperTime = uspOuExecute.OperTime
            };
            return uspOuExecuteQry;
        }

        private void SaveOrModifyClickExecute(object parameter)
        {
            // Saving needs the "打开" right on the nurse execution module. Without it, the method
            // returns and nothing is sent.
            if (!IsCanAccessThisModule("前台咨询", "护士执行单", "打开"))
            {
                return;
            }
            if (parameter is UspOuExecuteQry)
            {
                UspOuExecuteQry uspOuExecuteQry = parameter as UspOuExecuteQry;
                // A skin-test row cannot be saved with a blank result; other rows may be saved
                // with an empty result.
                if (uspOuExecuteQry.IsSkinTest && string.IsNullOrWhiteSpace(uspOuExecuteQry.Result))
                {
                    FrmMessageRemind.Show("皮试必须输入结果！");
                    return;
                }
                this.SaveOrModify(uspOuExecuteQry);
            }
        }

        private void CancelClickExecute(object parameter)
        {
            // Cancel checks the same module right as save.
            if (!IsCanAccessThisModule("前台咨询", "护士执行单", "打开"))
            {
                return;
            }
            if (parameter is UspOuExecuteQry)
            {
                UspOuExecuteQry uspOuExecuteQry = parameter as UspOuExecuteQry;

                // Status 1 makes SaveOrModify send a single space as the result instead of the
                // row's result.
                this.SaveOrModify(uspOuExecuteQry, 1);
            }
        }

        /// <summary>
        /// 打印按钮
        /// </summary>
        /// <param name="parameter">打印参数 0执行单 1输液卡</param>
        private void PrintBillClickExecute(object parameter)
        {
            // Printing needs a parameter, a patient and a loaded collection. Values other than 0
            // and 1 pass these checks but print nothing.
            if (parameter != null && HosInfoCache != null && UspOuExecuteQryObservableCollection != null)
            {
                // 0 selects the "NurseExecuteBill" template and 1 the "InfusionCard1" template.
                // The number is also passed on as a string.
                int iPara = Convert.ToInt32(parameter);
                switch (iPara)
                {
                    case 0:
                        PrintHelper.FrmExecutePrint("NurseExecuteBill", HosInfoCache, UspOuExecuteQryObservableCollection.ToList(), iPara.ToString());
                        break;
                    case 1:
                        PrintHelper.FrmExecutePrint("InfusionCard1", HosInfoCache, UspOuExecuteQryObservableCollection.ToList(), iPara.ToString());
                        break;
                }
            }
            
        }

        /// <summary>
        /// 打印标签按钮
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintLableClickExecute(object parameter)
        {
            if (parameter != null && HosInfoCache != null && UspOuExecuteQryObservableCollection != null)
            {
                if (parameter is UspOuExecuteQry)
                {
                    UspOuExecuteQry UspOuExecute = parameter as UspOuExecuteQry;

                    // Only rows sharing the clicked row's GroupNum go to the label. For example,
                    // clicking any row of group 2 prints every group 2 row.
                    List<UspOuExecuteQry> printList = UspOuExecuteQryObservableCollection.Where(t => t.GroupNum == UspOuExecute.GroupNum).ToList();
                    // Labels use the "InfusionCard" template with the fixed argument "3".
                    PrintHelper.FrmExecutePrint("InfusionCard", HosInfoCache, printList.ToList(), "3");
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="uspOuExecute">医嘱执行单</param>
        /// <param name="status">状态</param>
        private void SaveOrModify(UspOuExecuteQry uspOuExecute, int status = 3)
        {
            // Result is the row's value only for status 3. Any other status, as used by cancel,
            // sends a single space. OperId records the current user.
            OuExecute ouExecute = new OuExecute()
            {
                ID = uspOuExecute.ID,
                MzRegId = uspOuExecute.MzRegId,
                RecipeDtlId = uspOuExecute.RecipeDtlId,
                ItemId = uspOuExecute.ItemId,
                IsSkinTest = uspOuExecute.IsSkinTest,
                NDay = uspOuExecute.NDay,
                NTime = uspOuExecute.NTime,
                Status = status,
                Result = (status == 3) ? uspOuExecute.Result : " ",
                OperId = UserProfiles.UserID
            };
            string memo = uspOuExecute.Memo;
            // A null OldResult is replaced by a single space, so the Contains and Replace calls
            // below never receive null.
            if (uspOuExecute.OldResult == null)
            {
                uspOuExecute.OldResult = " ";
            }
            // Skin-test rows keep their memo as it is. For other rows, the memo is made to carry
            // the current "执行结果：" text.
            if (!ouExecute.IsSkinTest)
            {
                if (string.IsNullOrWhiteSpace(memo))
                {
                    // An empty memo becomes "执行结果：" followed by the new result. With result "ok",
                    // memo is "执行结果：ok".
                    memo = string.Format("执行结果：{0}", ouExecute.Result);
                }
                else
                {
                    // A non-empty memo is changed only when the result differs from OldResult, so
                    // saving an unchanged result leaves the memo untouched.
                    if (ouExecute.Result != uspOuExecute.OldResult)
                    {
                        if (memo.Contains(string.Format(" 执行结果：{0}", uspOuExecute.OldResult)))
                        {
                            // This case covers memo text that already holds " 执行结果：" plus the old
                            // result. Every occurrence of the old result in the memo is replaced.
                            // With memo "A 执行结果：5", old "5" and new "6", memo becomes "A 执行结果：6".
                            memo = memo.Replace(uspOuExecute.OldResult, ouExecute.Result);
                        }
                        else if (memo.Contains(string.Format("执行结果：{0}", uspOuExecute.OldResult)))
                        {
                            // This case covers the prefix without a leading space, as written by
                            // the empty-memo case above. It is rewritten with the leading space.
                            // For example, "执行结果：5" becomes " 执行结果：6".
                            memo = memo.Replace(string.Format("执行结果：{0}", uspOuExecute.OldResult), string.Format(" 执行结果：{0}", ouExecute.Result));
                        }
                        else if (memo.Contains(uspOuExecute.OldResult))
                        {
                            // Here only the old result text appears in the memo. Each occurrence
                            // is replaced by the full " 执行结果：" phrase with the new result.
                            memo = memo.Replace(uspOuExecute.OldResult, string.Format(" 执行结果：{0}", ouExecute.Result));
                        }
                        else
                        {
                            // When the old result is not found anywhere in the memo, the new
                            // result phrase is appended to the end.
                            memo += string.Format(" 执行结果：{0}", ouExecute.Result);
                        }
                    }
                }
            }

            // The memo can only still be null for a skin-test row whose Memo is null. It is sent
            // as an empty string.
            if (memo == null)
            {
                memo = string.Empty;
            }

            var result = AlneDor.Config.Service.OuPatient.DealOuExecute(ouExecute, memo);
            // The service's ErrorMsg is shown after every save or cancel, whether it reports
            // success or failure. The rows are then reloaded for the current patient, which
            // refreshes OldResult from the stored results.
            FrmMessageRemind.Show(result.ErrorMsg);

            //重新加载门诊医嘱数据
            GetExecuteList(HosInfoCache);
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        private void Unloaded()
        {
            //解除患者锁定
            KeyLockSetting.AutoUnLock(HosInfoCache.PatId, UserProfiles.UserID);
        }
        #endregion

        #endregion

        #region 内部类

        /// <summary>
        /// 执行单明细
        /// </summary>
        [Serializable]
        public class UspOuExecuteQry : ViewModelBase
        {
            /// <summary>
            /// Only Result, Status and OperTime notify the view through SetProperty. Changes made
            /// in code to the other properties are not pushed to bound controls.
            /// </summary>
            private bool _isSkinTest = false;
            private string _result = string.Empty;
            private string _oldResult = string.Empty;
            private string _memo = string.Empty;
            private int _status = 0;
            private DateTime _operTime = DateTime.MinValue;
            private string _drugFormName = string.Empty;
            /// <summary>
            /// Set by GetExecuteList on the first sorted row of each group.
            /// </summary>
            private bool _isPrint = false;

            public UspOuExecuteQry()
            {
            }

            public int ID { get; set; }

            public int MzRegId { get; set; }

            public int RecipeDtlId { get; set; }

            public int ItemId { get; set; }

            public int GroupNum { get; set; }

            public bool IsSkinTest
            {
                get { return _isSkinTest; }
                set { _isSkinTest = value; }
            }

            public string ItemName { get; set; }

            public int NDay { get; set; }

            public int NTime { get; set; }

            public string Spec { get; set; }

            public double Dosage { get; set; }

            public string UnitTake { get; set; }

            public string Usage { get; set; }

            public string Frequency { get; set; }

            public string DripRates { get; set; }

            public string Result
            {
                get { return _result; }
                set
                {
                    SetProperty(ref _result, value);
                }
            }

            /// <summary>
            /// Holds the result as loaded, which SaveOrModify compares with the edited Result to
            /// decide whether the memo needs rewriting.
            /// </summary>
            public string OldResult
            {
                get { return _oldResult; }
                set { _oldResult = value; }
            }

            public string Memo
            {
                get { return _memo; }
                set { _memo = value; }
            }

            public int Status
            {
                get { return _status; }
                set
                {
                    SetProperty(ref _status, value);
                }
            }

            public DateTime OperTime
            {
                get { return _operTime; }
                set
                {
                    SetProperty(ref _operTime, value);
                }
            }

            public string DrugFormName
            {
                get { return _drugFormName; }
                set { _drugFormName = value; }
            }

            public bool IsPrint
            {
                get { return _isPrint; }
                set { _isPrint = value; }
            }
        }

        #endregion
    }
}
