/*
 * Drives the outpatient nurse execution sheet screen. Picking a patient in the left list takes a
 * per-patient edit lock, then loads that patient's execution records on a background task and
 * publishes them, sorted, to UspOuExecuteQryList. Saving or cancelling a row sends an OuExecute
 * with status 3 or 1 and a rebuilt memo, shows the service message and reloads the whole list. The
 * print commands hand the loaded rows to PrintHelper with a template name. HosInfo is shared
 * state: the reload and print commands read it, and Unloaded uses it to find the lock this user
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;

/// <summary>
/// 护士执行单 ViewModel
/// </summary>
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 护士执行单 ViewModel
    /// </summary>
    public class FrmExecuteViewModel : ViewModelBase
    {
        /// <summary>
        /// 病人信息
        /// </summary>
        private OuHosInfoCache _hosInfo = null;

        /// <summary>
        /// 集合
        /// </summary>
        private ObservableCollection<UspOuExecuteQry> _uspOuExecuteQryList;

        /// <summary>
        /// 忙碌指示器
        /// </summary>
        private KeyValuePair<bool, string> _busyIndicatorPair = new KeyValuePair<bool, string>(false, string.Empty);

        /// <summary>
        /// Backs NurseExecuteList and starts as an empty list, so readers see no null before
        /// anything is assigned.
        /// </summary>
        private List<UspOuRecipeDtl> _nurseExecuteList = new List<UspOuRecipeDtl>();

        /// <summary>
        /// Load counter raised by each GetExecuteList call. A background load publishes its rows
        /// only if its captured number still matches, so an older, slower load cannot overwrite a
        /// newer patient's list.
        /// </summary>
        private int _loadVersion = 0;


        /// <summary>
        /// ViewModel 构造函数
        /// </summary>
        public FrmExecuteViewModel()
        {
            // Commands are created once here, and their handlers read HosInfo and
            // UspOuExecuteQryList at the time they run.
            InitCommand();
        }

        #region 变量声明
        public ICommand GetOuHosInfoCommand { get; private set; }

        public ICommand SaveOrModifyCommand { get; private set; }

        public ICommand CancelExecuteCommand { get; private set; }

        ///账单打印
        public ICommand ButtonPrintBillCommand { get; private set; }
        public ICommand UnloadedCommand { get; private set; }
        //执行单打印
        public ICommand ButtonPrintLableCommand { get; private set; }

        #endregion

        #region InitCommand
        private void InitCommand()
        {
            #region 左侧列表选中事件
            GetOuHosInfoCommand = new ViewModelCommand((parameter) =>
            {
                // The parameter is cast with as, so a value of any other type reaches GetOuHosInfo
                // as null.
                GetOuHosInfo(parameter as EventInformation<EventArgs>);
            });
            #endregion

            #region 保存
            SaveOrModifyCommand = new ViewModelCommand((parameter) =>
            {
                SaveOrModifyExecute(parameter);
            });
            #endregion

            #region 取消执行
            CancelExecuteCommand = new ViewModelCommand((parameter) =>
            {
                CancelExecute(parameter);
            });
            #endregion

            #region 页面释放事件
            UnloadedCommand = new ViewModelCommand((parameter) =>
            {
                // Releases this user's lock on the current patient when the view unloads.
                Unloaded();
            });
            #endregion

            #region 账单打印
            ButtonPrintBillCommand = new ViewModelCommand((parameter) =>
            {
                ButtonPrintBillExecute(parameter);
            });
            #endregion

            #region 执行单打印
            ButtonPrintLableCommand = new ViewModelCommand((parameter) =>
            {
                ButtonPrintLableExecute(parameter);
            });
            #endregion
        }
        #endregion

        #region 变量申明

        #region OuHosInfoCache
        /// <summary>
        /// OuHosInfoCache
        /// </summary>
        public OuHosInfoCache HosInfo
        {
            get { return _hosInfo; }
            set 
            {
                // GetOuHosInfo assigns this only after the lock decision, so Unloaded can still
                // see the previous patient whose lock may be held.
                SetProperty(ref _hosInfo, value);
            }
        } 
        #endregion

        #region KeyValuePair<bool, string>
        /// <summary>
        /// 忙碌指示器
        /// </summary>
        public KeyValuePair<bool, string> BusyIndicatorPair
        {
            get { return _busyIndicatorPair; }
            set
            {
                SetProperty(ref _busyIndicatorPair, value);
            }
        }
        #endregion

        #region ObservableCollection<UspOuExecuteQry>
        public ObservableCollection<UspOuExecuteQry> UspOuExecuteQryList
        {
            get { return _uspOuExecuteQryList; }
            set
            {
                SetProperty(ref _uspOuExecuteQryList, value);
            }
        }
        #endregion

        #region List<UspOuRecipeDtl>
        /// <summary>
        /// 护士执行单集合
        /// </summary>
        public List<UspOuRecipeDtl> NurseExecuteList
        {
            get { return _nurseExecuteList; }
            set 
            {
                SetProperty(ref _nurseExecuteList, value);
            }
        }
        #endregion

        /// <summary>
        /// 护士执行记录数据对象
        /// </summary>
        [Serializable()]
        public class UspOuExecuteQry : ObservableObject
        {
            /// <summary>
            /// Only Result, Status and OperTime raise change notifications, so only edits to those
            /// three refresh a bound grid. In this class the other properties are set only in the
            /// object initializers of GetUspOuExecuteQry.
            /// </summary>
            private string _result = "";
            private int _status = 0;
            private DateTime _operTime = DateTime.MinValue;

            /// <summary>
            /// 主键
            /// </summary>
            public int ID { get; set; }
            /// <summary>
            /// 挂号识别号
            /// </summary>
            public int MzRegId { get; set; }

            /// <summary>
            /// 处方明细识别号
            /// </summary>
            public int RecipeDtlId { get; set; }

            /// <summary>
            /// 医嘱识别号
            /// </summary>
            public int ItemId { get; set; }

            /// <summary>
            /// 组号
            /// </summary>
            public int GroupNum { get; set; } = 0;

            /// <summary>
            /// 是否做了皮试
            /// </summary>
            public bool IsSkinTest { get; set; } = false;

            /// <summary>
            /// 项目名
            /// </summary>
            public string ItemName { get; set; }

            /// <summary>
            /// 开始执行下标
            /// </summary>
            public int NDay { get; set; }

            /// <summary>
            /// 单次数量
            /// </summary>
            public int NTime { get; set; }

            /// <summary>
            /// 规格
            /// </summary>
            public string Spec { get; set; }

            /// <summary>
            /// 剂量
            /// </summary>
            public double Dosage { get; set; }

            /// <summary>
            /// 剂量单位
            /// </summary>
            public string UnitTake { get; set; }

            /// <summary>
            /// 用法
            /// </summary>
            public string Usage { get; set; }
            /// <summary>
            /// 频次
            /// </summary>
            public string Frequency { get; set; }

            /// <summary>
            /// /滴速
            /// </summary>
            public string DripRates { get; set; }

            /// <summary>
            /// 执行结果
            /// </summary>
            public string Result
            {
                get { return _result; }
                set
                {
                    // Result is what the grid edits, while OldResult keeps the loaded value so
                    // SaveOrModify can tell whether the result changed.
                    SetProperty(ref _result, value);
                }
            }

            /// <summary>
            /// 执行结果
            /// </summary>
            public string OldResult { get; set; } = "";

            /// <summary>
            /// 备注
            /// </summary>
            public string Memo { get; set; } = "";

            /// <summary>
            /// 执行状态
            /// </summary>
            public int Status
            {
                get { return _status; }
                set 
                {
                    SetProperty(ref _status, value);
                }
            }

            /// <summary>
            /// 执行时间
            /// </summary>
            public DateTime OperTime
            {
                get { return _operTime; }
                set 
                {
                    SetProperty(ref _operTime, value);
                }
            }

            /// <summary>
            /// 剂型
            /// </summary>
            public string DrugFormName { get; set; } = string.Empty;

            /// <summary>
            /// 是否勾选皮试打印
            /// </summary>
            public bool IsPrint { get; set; } = false;
        }
        #endregion

        #region 执行单 事件

        #region GetOuHosInfo
        /// <summary>
        /// 获取病人信息
        /// </summary>
        /// <param name="ei"></param>
        private void GetOuHosInfo(EventInformation<EventArgs> ei)
        {
            // Only property-change events that carry an OuHosInfoCache are handled, and other
            // event args are ignored.
            if (ei.EventArgs is RoutedPropertyChangedEventArgs<OuHosInfoCache>)
            {
                RoutedPropertyChangedEventArgs<OuHosInfoCache> args = ei.EventArgs as RoutedPropertyChangedEventArgs<OuHosInfoCache>;

                // A patient with ID 0 or less is ignored, which leaves the previous patient, lock
                // and list in place.
                if (args.NewValue.ID > 0)
                {
                    #region 判断当前病人是否可编辑
                    //判断此病人是否在加锁字典中，若未加锁：加录入加锁；若已经在字典中加锁，判断加锁人，若为操作人，保持不动，其他，提示XXX用户操作此病人。
                    if (HosInfo == null || HosInfo.PatId != args.NewValue.PatId)
                    {
                        // The lock logic runs only when PatId changes. Selecting the same patient
                        // again keeps IsInModify as it is and just reloads the list.
                        string lockValue;
                        // Releases the lock held on the previously selected patient before
                        // checking or locking the new one, so one user holds at most one lock
                        // from this screen.
                        Unloaded();

                        //判断此病人是否已经加锁
                        if (KeyLockSetting.CheckIsInLockDict(args.NewValue.PatId.ToString()))
                        {
                            // The lock value is the owning user's ID as a string. That is why it
                            // is compared with UserProfiles.UserID and parsed back to look up the
                            // BsUser.
                            lockValue = KeyLockSetting.GetLockDictValue(args.NewValue.PatId.ToString());
                            if (lockValue != UserProfiles.UserID.ToString())
                            {
                                BsUser user = DBClientService.GetModelByID<BsUser>(int.Parse(lockValue));
                                // The dialog names the user who holds the lock, and IsInModify is
                                // then set to false whatever the dialog returns.
                                FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", user.Name), "系统提示");
                                this.IsInModify = false;
                            }
                            else
                            {
                                this.IsInModify = true;
                            }
                        }
                        else
                        {
                            // No lock exists yet, so this user takes it, keyed by PatId, and may
                            // edit.
                            KeyLockSetting.Lock(args.NewValue.PatId.ToString(), UserProfiles.UserID.ToString());

                            this.IsInModify = true;
                        }
                    }
                    #endregion

                    // HosInfo is updated only after the lock step, because the Unloaded call above
                    // must still see the previous patient to release its lock.
                    HosInfo = args.NewValue;
                    GetExecuteList(args.NewValue);
                }
            }
        }
        #endregion

        #region 获取执行单列表
        /// <summary>
        /// 获取执行单列表
        /// </summary>
        /// <param name="hosInfo">病人信息</param>
        private void GetExecuteList(OuHosInfoCache hosInfo)
        {
            // Only the load whose version is current clears this flag, in the UI callback below.
            BusyIndicatorPair = new KeyValuePair<bool, string>(true, "正在加载数据中...");

            // Interlocked makes the increment atomic, and the returned value tags this load.
            // Example: two quick selections give versions 5 and 6, and if load 5 finishes last its
            // rows are dropped.
            int version = Interlocked.Increment(ref _loadVersion);

            DispatcherHelper.Initialize();

            // The service call and the row building run off the UI thread, and the finished list
            // goes back through the dispatcher in finally.
            Task.Factory.StartNew(() =>
            {
                ObservableCollection<UspOuExecuteQry> TempList = new ObservableCollection<UspOuExecuteQry>();
                try
                {
                    if (hosInfo != null && hosInfo.ID > 0)
                    {
                        // The query is keyed by the registration ID (hosInfo.ID), not by PatId.
                        var temp = AlneDor.Config.Service.OuPatient.GetExecuteDtlList(hosInfo.ID);
                        if (temp.Count > 0)
                        {
                            foreach (var item in temp)
                            {
                                // Each stored record becomes a grid row through the two-argument
                                // overload, which also copies Result into OldResult.
                                TempList.Add(GetUspOuExecuteQry(hosInfo.ID, item));
                            }
                            //排序
                            if (TempList.Count > 0)
                            {
                                // Sorts by group, then item name, NDay and NTime. For example,
                                // rows (group 2, A), (group 1, B) and (group 1, A) come out as
                                // 1-A, 1-B, 2-A.
                                TempList = new ObservableCollection<UspOuExecuteQry>(TempList.OrderBy(t => t.GroupNum).ThenBy(m => m.ItemName).ThenBy(m => m.NDay).ThenBy(m => m.NTime).ToList());

                                //打印的block设为true，可以换行
                                foreach (var item in temp.Select(dtl => dtl.GroupNum).Distinct().ToArray())
                                {
                                    // After sorting, the first row of each group gets IsPrint
                                    // true. Each GroupNum in temp has at least one row in
                                    // TempList, so FirstOrDefault finds a row here.
                                    TempList.Where(t => t.GroupNum == item).FirstOrDefault().IsPrint = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure an empty list is published, so the grid does not keep the
                    // previous patient's rows.
                    TempList = new ObservableCollection<UspOuExecuteQry>();

                    //显示错误信息
                    FrmShowError.Show(ex);
                }
                finally
                {
                    // Because this runs in finally, the list update and the busy-flag reset happen
                    // after success and after an error alike, subject to the version check.
                    DispatcherHelper.CheckBeginInvokeOnUI<ObservableCollection<UspOuExecuteQry>>(
                        (list) =>
                        {
                            // A newer load has started since this one. That load's own callback
                            // will set the list and clear the busy flag.
                            if (version != Volatile.Read(ref _loadVersion))
                                return;

                            this.UspOuExecuteQryList = list;

                            BusyIndicatorPair = new KeyValuePair<bool, string>(false, string.Empty);

                        }, TempList);
                }
            });
        }
        #endregion

        #region 获取UspOuExecuteQry对象

        /// <summary>
        /// 获取UspOuExecuteQry对象
        /// </summary>
        private UspOuExecuteQry GetUspOuExecuteQry(int mzRegId, UspOuRecipeDtl dtl, int day, string frequency = "", int time = 1, bool isSkinTest = false)
        {
            // Builds a row straight from a recipe detail, with ID left at 0. For a skin test the
            // name gets a 皮试 suffix, Spec, UnitTake and Usage become 皮试, Dosage is 0, DripRates is
            // empty and Memo comes from SkinTestCondition; otherwise the detail's own values are
            // copied.
            UspOuExecuteQry item = new UspOuExecuteQry()
            {
                MzRegId = mzRegId,
                NDay = day,
                Frequency = frequency,
                NTime = time,
                RecipeDtlId = dtl.RecipeDtlId,
                ItemId = dtl.ItemID,
                GroupNum = dtl.GroupNum,
                ItemName = dtl.Name + (isSkinTest ? "皮试" : ""),
                Spec = isSkinTest ? "皮试" : dtl.Spec,
                Dosage = isSkinTest ? 0 : dtl.Dosage,
                UnitTake = isSkinTest ? "皮试" : dtl.UnitTakeName,
                Usage = isSkinTest ? "皮试" : dtl.UsageName,
                DripRates = isSkinTest ? "" : dtl.DripRates,
                Memo = isSkinTest ? dtl.SkinTestCondition : dtl.Memo,
                IsSkinTest = isSkinTest,
                DrugFormName = dtl.DrugFormName//剂型
            };
            return item;
        }
        private UspOuExecuteQry GetUspOuExecuteQry(int mzRegId, UspOuExecute dtl)
        {
            // Builds a row from a stored execution record and keeps its ID, Status and OperTime.
            // Skin tests get the same 皮试 substitutions plus a fixed 1次 frequency. Result is copied
            // into both Result and OldResult so a later save can detect an edit.
            UspOuExecuteQry item = new UspOuExecuteQry()
            {
                ID = dtl.ID,
                MzRegId = mzRegId,
                RecipeDtlId = dtl.RecipeDtlId,
                ItemId = dtl.ItemId,
                GroupNum = dtl.GroupNum,
                IsSkinTest = dtl.IsSkinTest,
                ItemName = dtl.ItemName + (dtl.IsSkinTest ? "皮试" : ""),
                NDay = dtl.NDay,
                NTime = dtl.NTime,
                Spec = dtl.IsSkinTest ? "皮试" : dtl.Spec,
                DrugFormName = dtl.DrugFormName,//剂型
                Dosage = dtl.IsSkinTest ? 0 : dtl.Dosage,
                UnitTake = dtl.IsSkinTest ? "皮试" : dtl.UnitTakeName,
                Usage = dtl.IsSkinTest ? "皮试" : dtl.UsageName,
                Frequency = dtl.IsSkinTest ? "1次" : dtl.FrequencyName,
                DripRates = dtl.IsSkinTest ? "" : dtl.DripRates,
                Result = dtl.Result,
                OldResult = dtl.Result,
                Memo = dtl.Memo,
                Status = dtl.Status,
                OperTime = dtl.OperTime
            };
            return item;
        }
        #endregion

        #region 保存执行单
        /// <summary>
        /// 保存执行单
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveOrModifyExecute(object parameter)
        {
            // Saving needs the 编辑 right on the 护士执行单 module, and without it nothing is sent.
            if (!IsCanAccessThisModule("前台咨询", "护士执行单", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }

            #region 检查数据
            // Parameters of any other type are ignored without a message.
            if (parameter is UspOuExecuteQry)
            {
                #region 检查是否输入结果
                UspOuExecuteQry item = parameter as UspOuExecuteQry;
                // Skin-test rows must have a non-blank result before they are saved, while other
                // rows may be saved with an empty one.
                if (item.IsSkinTest)
                {
                    if (string.IsNullOrWhiteSpace(item.Result))
                    {
                        FrmMessageRemind.Show("皮试必须输入结果！");
                        return;
                    }
                }
                #endregion

                // Saved with the default status 3, which keeps the entered Result.
                SaveOrModify(item);
            }

            #endregion
        }
        #endregion

        #region 取消执行
        /// <summary>
        /// 取消执行
        /// </summary>
        /// <param name="parameter"></param>
        private void CancelExecute(object parameter)
        {
            if (!IsCanAccessThisModule("前台咨询", "护士执行单", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }

            #region 检查数据
            if (parameter is UspOuExecuteQry)
            {
                UspOuExecuteQry item = parameter as UspOuExecuteQry;

                // Cancelling uses status 1. SaveOrModify then sends an empty Result and, for rows
                // that are not skin tests, rewrites the memo's result text to empty.
                SaveOrModify(item, 1);
            }

            #endregion
        }
        #endregion

        #region 账单打印
        /// <summary>
        /// 账单打印
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonPrintBillExecute(object parameter)
        {
            // Printing needs a loaded patient and list. The parameter must be a string because it
            // is cast directly.
            if (parameter != null && HosInfo != null && UspOuExecuteQryList != null)
            {
                string type = (string)parameter;

                switch (type)
                {
                    // 0 prints the NurseExecuteBill template and 1 prints InfusionCard1 from all
                    // loaded rows; any other value does nothing.
                    case "0":
                        PrintHelper.FrmExecutePrint("NurseExecuteBill", HosInfo, UspOuExecuteQryList.ToList(), type);
                        break;
                    case "1":
                        PrintHelper.FrmExecutePrint("InfusionCard1", HosInfo, UspOuExecuteQryList.ToList(), type);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 执行单打印
        /// <summary>
        /// 执行单打印
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonPrintLableExecute(object parameter)
        {
            if (parameter != null && HosInfo != null && UspOuExecuteQryList != null)
            {
                if (parameter is UspOuExecuteQry)
                {
                    // Only the rows that share the clicked row's GroupNum go on the InfusionCard
                    // label, which is printed with type 3.
                    List<UspOuExecuteQry> list = UspOuExecuteQryList.Where(t => t.GroupNum == (parameter as UspOuExecuteQry).GroupNum).ToList();

                    PrintHelper.FrmExecutePrint("InfusionCard",HosInfo, list.ToList(), "3");
                }
            }
        }
        #endregion

        #region 保存或修改
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="temp">执行记录</param>
        /// <param name="status">状态</param>
        private void SaveOrModify(UspOuExecuteQry temp, int status = 3)
        {
            #region 数据装配
            // Turns the row into an OuExecute for the service. Only status 3 keeps the row's
            // Result, and any other status sends an empty one. OperId records the current user.
            OuExecute model = new OuExecute()
            {
                Status = status,
                ID = temp.ID,
                MzRegId = temp.MzRegId,
                RecipeDtlId = temp.RecipeDtlId,
                ItemId = temp.ItemId,
                IsSkinTest = temp.IsSkinTest,
                NDay = temp.NDay,
                NTime = temp.NTime,
                Result = status == 3 ? temp.Result : "",
                OperId = UserProfiles.UserID
            };

            string memo = temp.Memo;
            #region 备注显示结果
            // Skin-test rows send their memo unchanged, while other rows carry the result inside
            // the memo under the 执行结果： label.
            if (!model.IsSkinTest)
            {
                // An empty memo becomes just the label and the result. For example, result OK
                // gives 执行结果：OK with no leading space.
                if (string.IsNullOrWhiteSpace(memo))
                    memo = string.Format("执行结果：{0}", model.Result);
                else
                {
                    // The memo is left as it is when the result has not changed.
                    if (model.Result != temp.OldResult)
                    {
                        // When the memo already has " 执行结果：A", only the result text is swapped.
                        // Only the labelled result text is replaced, not other occurrences of the
                        // old result in the memo.
                        if (!string.IsNullOrEmpty(temp.OldResult) && memo.Contains(string.Format(" 执行结果：{0}", temp.OldResult)))
                        {
                            memo = memo.Replace(string.Format(" 执行结果：{0}", temp.OldResult), string.Format(" 执行结果：{0}", model.Result));
                        }
                        else if (memo.Contains(string.Format("执行结果：{0}", temp.OldResult)))
                        {
                            // Matches the unspaced form written by the empty-memo case and swaps
                            // in the spaced form. Example: memo 执行结果：OK with OldResult OK,
                            // cancelled so Result is empty, becomes " 执行结果：".
                            memo = memo.Replace(string.Format("执行结果：{0}", temp.OldResult), string.Format(" 执行结果：{0}", model.Result));
                        }
                        else if (!string.IsNullOrEmpty(temp.OldResult) && memo.Contains(temp.OldResult))
                        {
                            // Replaces every bare occurrence of the old result with the labelled
                            // new one, e.g. memo 已OK with OldResult OK and Result 好 gives 已
                            // 执行结果：好. If none of the three patterns match, the labelled result is
                            // appended.
                            memo = memo.Replace(temp.OldResult,  string.Format(" 执行结果：{0}", model.Result));
                        }
                        else
                            memo += string.Format(" 执行结果：{0}", model.Result);
                    }
                }
            }
            #endregion
            // A null memo, such as a null Memo on a skin-test row, is sent as an empty string.
            if (memo == null)
                memo = "";
            #endregion

            //修改
            ReturnValue result = AlneDor.Config.Service.OuPatient.DealOuExecute(model, memo);
            // The returned ErrorMsg is shown after every call.
            FrmMessageRemind.Show(result.ErrorMsg);

            // Reloads from the service so that IDs, Status, OperTime and OldResult match what was
            // stored. The reload runs in the background, and the row object just edited is
            // replaced.
            GetExecuteList(HosInfo);

        }
        #endregion

        #region 页面释放事件
        /// <summary>
        /// 页面释放事件触发的函数
        /// </summary>
        private void Unloaded()
        {
            // Unlocks PatId only when this user holds the lock, so another user's lock is left
            // alone. GetOuHosInfo also calls this before it switches patients.
            if (HosInfo != null)
            {
                string values = KeyLockSetting.GetLockDictValue(HosInfo.PatId.ToString());
                if (values == UserProfiles.UserID.ToString())
                    KeyLockSetting.UnLock(HosInfo.PatId.ToString());
            }
        }
        #endregion 
        #endregion
    }
}
