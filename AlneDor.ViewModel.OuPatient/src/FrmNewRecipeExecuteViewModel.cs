/*
 * Lets a user pick items from a predefined order list for an outpatient registration and save
 * them, with generated execution rows, as part of a treatment plan. A published message carrying
 * the order row, registration ID, recipe ID and a type token fills the item grid. The same load
 * also brings the patient, recipe, usages, frequencies, existing execution rows and VIP
 * entitlements into shared fields. Ticking a box prices the item and adds it to the plan's detail
 * list, unticking removes an unsaved one, and editing a cell recomputes its amount. Saving first
 * rebuilds the execution and deletion lists from the plan details, then sends the whole plan to
 * the service. Selecting a patient also takes a per-patient edit lock and reports arrears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Config.Common;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 医生处方执行新增界面
    /// </summary>
    public class FrmNewRecipeExecuteViewModel : ViewModelBase
    {   
        #region 成员变量

        /// <summary>
        /// 执行列表
        /// </summary>
        private List<OuExecute> OuExecuteList = new List<OuExecute>();

        /// <summary>
        /// 用法列表
        /// </summary>
        private List<BsUsage> BsUsageList = new List<BsUsage>();

        /// <summary>
        /// 频率列表
        /// </summary>
        private List<BsFrequency> BsFrequencyList = new List<BsFrequency>();

        /// <summary>
        /// Bound grid rows; replaced as a whole on load and one row at a time after a cell edit.
        /// </summary>
        private ObservableCollection<UspOuRecipeDtl> _recipExecuteInfo;//执行项目明细
        /// <summary>
        /// Items saved earlier for this registration; matched by name and type token so they load
        /// ticked and are not added to the plan twice.
        /// </summary>
        private List<UspOuRecipeDtl> _oldUspOuRecipeDtl;//已选择项目明细
        /// <summary>
        /// 病人治疗计划
        /// </summary>
        private PMTreatmentPlan TreatmentPlanInfo = new PMTreatmentPlan();
        /// <summary>
        /// Registration ID from the load message; it keys every per-registration query in
        /// InitTreatmentPlanInfo.
        /// </summary>
        private int _mzRegId = 0;
        /// <summary>
        /// ID of the recipe that the chosen items are attached to; it selects OuRecipe during
        /// loading.
        /// </summary>
        private int _recipeId = 0;
        private OuRecipe _ouRecipe;
        /// <summary>
        /// Loaded only for VIP patients, and ItemDiscDiag reads it only on the VIP path.
        /// </summary>
        private List<VipReckoningCharge> _lstVipReckoningCharge;//VIP结费项目列表
        /// <summary>
        /// Tag taken from the load message; stamped onto each added item and used together with the
        /// name to recognise items already saved.
        /// </summary>
        private string _typeTokenCode = string.Empty;
        private uspHisOuPatientQry _currentPatient;
        private double _defaultCost = 0;      
        #endregion
        #region 构造函数

        /// <summary>
        /// Commands are created and the load message is subscribed at construction, so the view
        /// model can react when the message arrives.
        /// </summary>
        public FrmNewRecipeExecuteViewModel()
        {
            InitCommand();
            InitSubscribe();
        }
        #endregion
        #region 属性

        /// <summary>
        /// 执行结果
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> RecipExecuteInfo
        {
            get { return _recipExecuteInfo; }
            set { SetProperty(ref _recipExecuteInfo, value); }
        }
        /// <summary>
        /// 已选择项目
        /// </summary>
        public List<UspOuRecipeDtl> OldUspOuRecipeDtl
        {
            get { return _oldUspOuRecipeDtl; }
            set { _oldUspOuRecipeDtl = value; }
        }

        /// <summary>
        /// 处方主表
        /// </summary>
        public OuRecipe OuRecipe
        {
            get { return this._ouRecipe; }
            set { SetProperty(ref this._ouRecipe, value); }
        }
        /// <summary>
        /// 默认欠费金额
        /// </summary>
        public double DefaultCost
        {
            get { return _defaultCost; }
            set { SetProperty(ref _defaultCost, value); }
        }
        /// <summary>
        /// VIP结费项目列表
        /// </summary>
        public List<VipReckoningCharge> LstVipReckoningCharge
        {
            get { return _lstVipReckoningCharge; }
            set { _lstVipReckoningCharge = value; }
        }

        /// <summary>
        /// 病人信息
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                // A null assignment is ignored entirely, so the previous patient, its lock and
                // DefaultCost stay as they were.
                if (value != null)
                {
                    // Lock handling runs only when switching to a different patient or setting the
                    // first one; reassigning the same patient skips it.
                    if (_currentPatient != null && value.PatId != _currentPatient.PatId)
                    {
                        //判断病人是否被锁定
                        if (Service.KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                        {
                            string lockUserId = Service.KeyLockSetting.GetLockDictValue(value.PatId.ToString());
                            // If someone else holds the lock, the dialog only informs the user,
                            // and IsInModify is cleared whatever the answer.
                            if (lockUserId != UserProfiles.UserID.ToString())
                            {
                                BsUser lockUser = Service.DBClientService.GetModelByID<BsUser>(int.Parse(lockUserId));
                                FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", lockUser.Name), "系统提示");
                                this.IsInModify = false;
                            }
                            else
                                this.IsInModify = true;
                        }
                        else
                        {
                            // Runs before SetProperty, so it releases the lock of the patient
                            // being replaced, and only if this user held it.
                            UnLockPatient();

                            this.IsInModify = true;

                            // The new patient is locked under this user's ID, which UnLockPatient
                            // later compares against before releasing.
                            Service.KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                        }
                    }
                    else
                    {
                        // First assignment; UnLockPatient below finds no current patient and does
                        // nothing.
                        if (CurrentPatient == null)
                        {
                            //判断病人是否被锁定
                            if (Service.KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                            {
                                string lockUserId = Service.KeyLockSetting.GetLockDictValue(value.PatId.ToString());
                                if (lockUserId != UserProfiles.UserID.ToString())
                                {
                                    BsUser lockUser = Service.DBClientService.GetModelByID<BsUser>(int.Parse(lockUserId));
                                    FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", lockUser.Name), "系统提示");
                                    this.IsInModify = false;

                                }
                                else
                                    this.IsInModify = true;
                            }
                            else
                            {
                                UnLockPatient();

                                this.IsInModify = true;

                                Service.KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                            }
                        }
                    }
                    SetProperty(ref _currentPatient, value);
                    // The arrears check runs after the field is updated because PatDefaultCost
                    // reads CurrentPatient.
                    PatDefaultCost();
                    // Fills a missing or blank nurse name from the user table when a nurse ID is
                    // set.
                    if (_currentPatient != null && _currentPatient.NurseId != 0 && (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == ""))
                    {
                        BsUser nur = Service.DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                        _currentPatient.NurseName = nur.Name;
                    }
                }
            }
        }
        #endregion
        #region 命令

        /// <summary>
        /// Unload命令
        /// </summary>
        public ICommand UnLoadedCommand { get; private set; }

        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// 项目选中命令
        /// </summary>
        public ICommand ItemDtlCheckCommand { get; private set; }

        /// <summary>
        /// 项目行命令
        /// </summary>
        public ICommand DataGridCellEditEndingCommand { get; private set; }

        /// <summary>
        /// 初始化命令
        /// </summary>
        public void InitCommand()
        {
            // Each command forwards its parameter to the matching private method.
            UnLoadedCommand = new ViewModelCommand((obj) =>
            {
                Cleanup();
            });
            SaveCommand = new ViewModelCommand(parameter =>
            {
                SaveExecute();
            });

            ItemDtlCheckCommand = new ViewModelCommand(obj =>
            {
                ItemCheckExecute(obj);
            });
            // The parameter is expected to be the grid's list of edited cells.
            DataGridCellEditEndingCommand = new ViewModelCommand(obj =>
                DataGridCellEditEndingExecute(obj));
           
        }
        #endregion
        #region 事件

        /// <summary>
        /// 初始化订阅
        /// </summary>
        /// <returns></returns>
        private void InitSubscribe()
        {
            // The grid is filled only when this message is published; the payload layout is read
            // in InitDataGrid2.
            EventAggregatorInstance.Subscribe<object[]>(this, "RecipeExecuteViewModel-医嘱明细", (obj) =>
            {
                InitDataGrid2(obj);
            });
        }
        /// <summary>
        /// 项目勾选，获取处方信息
        /// </summary>
        /// <returns></returns>
        private void ItemCheckExecute(object obj)
        {
            if (obj is CheckBox)
            {
                CheckBox chbox = obj as CheckBox;
                // The row is the grid item bound to the clicked checkbox.
                UspOuRecipeDtl uordtl = chbox.DataContext as UspOuRecipeDtl;//获取选中行
                // Items this window saved earlier from the same order row (same TypeTokenCode) count
                // as already chosen. Ticking them again adds nothing.
                var olduordtl = OldUspOuRecipeDtl.FirstOrDefault(t => t.Name == uordtl.Name && t.TypeTokenCode == _typeTokenCode);//获取已选择处方明细的对象
                // Plan rows are matched by item name alone, so two grid rows with the same name
                // share one plan row.
                var newuordtl = TreatmentPlanInfo.RecipeDtlList.FirstOrDefault(t => t.ItemName == uordtl.Name);//获取选中要保存的

                if (chbox.IsChecked == true)
                {
                    //未新增
                    if (newuordtl == null)
                    {
                        // An item already saved under the same type token is not added again, even
                        // when ticked.
                        if (olduordtl == null)
                        {
                            // A zero ID marks a new detail row; SetOuRecipeDtl copies it into the
                            // plan row's ID, and DealExecuteDtl then skips the deletion lookup for
                            // it.
                            uordtl.RecipeDtlId = 0;
                            uordtl.RecipeId = OuRecipe.ID;
                            uordtl.RecipeNum = OuRecipe.RecipeNum;
                            // Pricing must run before SetOuRecipeDtl, because that method derives
                            // the discount percentage from AmountPay, Totality and PriceDiag.
                            ItemDiscDiag(uordtl);
                            uordtl.TypeTokenCode = _typeTokenCode;
                            TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(uordtl, OuRecipe.LsRepType));
                        }
                    }
                }
                else
                {
                    // Unticking removes only a row added in this session; items saved earlier are
                    // left alone.
                    if (newuordtl != null) { TreatmentPlanInfo.RecipeDtlList.Remove(newuordtl); }
                }
            }
        }
        /// <summary>
        /// 保存执行
        /// </summary>
        /// <returns></returns>
        private void SaveExecute()
        {
            // Fills ExecuteList and DelExecuteIDs afresh before the plan is sent, so a save retried
            // after a failed one sends each execution row once.
            DealExecuteDtl();
            // The plan carries details, deletion lists, execution rows, exam data, recipe, patient
            // and doctor record in one call.
            ReturnValue rv = Service.OuClinicDiagnosis.SaveTreatmentPlan(TreatmentPlanInfo);
            if (rv.ErrorCode != 0)
            {
                //如果报错，直接弹出去，不然保存成功会出现两个弹出框
                FrmMessageRemind.Show(rv.ErrorMsg);
            }
            else
            {
                // The refresh event goes out before the message so other views reload after a
                // successful save; both branches show the service's message.
                EventAggregatorInstance.Publish("", "FrmNewRecipeExecuteViewModel-刷新列表");
                FrmMessageRemind.Show(rv.ErrorMsg);
            }

        }
        /// <summary>
        ///执行列表DataGridCell单元编辑结束命令执行
        /// </summary>
        /// <returns></returns>
        private void DataGridCellEditEndingExecute(object obj)
        {
            if (obj != null)
            {
                // The grid passes its edited cells; any other parameter type is ignored.
                if (obj is IList<System.Windows.Controls.DataGridCellInfo>)
                {
                    IList<DataGridCellInfo> lst = obj as IList<DataGridCellInfo>;
                    foreach (DataGridCellInfo info in lst)
                    {
                        if (info.Item is UspOuRecipeDtl)
                        {
                            UspOuRecipeDtl item = info.Item as UspOuRecipeDtl;
                            //删除后再添加
                            for (int i = 0; i < RecipExecuteInfo.Count; i++)
                            {
                                // Rows are matched by name, and handling stops after the first
                                // match.
                                if (RecipExecuteInfo[i].Name == item.Name)
                                {
                                    // A clone replaces the row at the same index so the
                                    // ObservableCollection raises a change and the grid redraws
                                    // the recomputed amount. For example, Totality 4 and PriceDiag
                                    // 12.5 give Amount 50.
                                    UspOuRecipeDtl clone = RecipExecuteInfo[i].DeepClone() as UspOuRecipeDtl;
                                    clone.Amount = clone.Totality * clone.PriceDiag;
                                    RecipExecuteInfo.Remove(RecipExecuteInfo[i]);
                                    RecipExecuteInfo.Insert(i, clone);

                                    //数量
                                    OuRecipeDtl dtlinfo = TreatmentPlanInfo.RecipeDtlList.SingleOrDefault(t => t.ItemName == RecipExecuteInfo[i].Name);
                                    // Keeps the plan row's quantity in step with the edited grid
                                    // row. SingleOrDefault throws if more than one plan row has
                                    // this name, and a row not yet ticked has no plan row, so
                                    // nothing changes.
                                    if (dtlinfo != null) dtlinfo.Totality = RecipExecuteInfo[i].Totality;//重新获取数量
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Load
        /// <summary>
        /// 显示医嘱明细
        /// </summary>
        /// <returns></returns>
        private void InitDataGrid2(object[] obj)
        {
            try
            {
                //打开界面获取参数
                _mzRegId = (int)obj[1];
                // Payload layout: element 0 is the order row, 1 the registration ID, 2 the recipe
                // ID and 3 the type token; a wrong type throws and is reported by the catch below.
                _recipeId = (int)obj[2];
                _typeTokenCode = (string)obj[3];

                //获取已选择医嘱明细
                OldUspOuRecipeDtl = Service.OuClinicDiagnosis.GetTreatmentPlanByHosID(_mzRegId);

                BsXdRp item = obj[0] as BsXdRp;
                // Every detail returned must be a UspOuRecipeDtl, otherwise Cast throws.
                List<UspOuRecipeDtl>  newUCtr = Service.SystemMaintenance.GetXdRpDtlByXdRpID(item.ID).Cast<UspOuRecipeDtl>().ToList();
                //新起的集合，防止出现新增的已经选择的医嘱出现在列表的问题
                ObservableCollection<UspOuRecipeDtl> RecipExecuteInfotwo=new ObservableCollection<UspOuRecipeDtl>();
                newUCtr.ForEach(ite => {
                    // Previously saved items under the same type token start ticked.
                    UspOuRecipeDtl old = OldUspOuRecipeDtl.FirstOrDefault(t => t.Name == ite.Name && t.TypeTokenCode == _typeTokenCode);
                    //判断已经选择项目是否加载执行列表集合中,如果已经选择则选中
                    if (old != null) ite.IsChecked=true;
                    RecipExecuteInfotwo.Add(ite);


                });
                // Assigned as a whole so that a single property change notifies the grid.
                RecipExecuteInfo = RecipExecuteInfotwo;

                // Runs after the grid is filled; it loads the patient, recipe and lookups that
                // ticking and saving depend on.
                InitTreatmentPlanInfo();
            }
            catch (Exception ex)
            {
                    // The error is shown through the dispatcher helper so that it appears on the
                    // UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        FrmMessageRemind.Show(ex.Message);
                    });
            }
        }
        /// <summary>
        /// 初始化治疗计划变量
        /// </summary>
        private void InitTreatmentPlanInfo()
        {
            try
            {
                // Setting the patient first triggers the lock and arrears checks in the property
                // setter, and later steps read CurrentPatient.
                CurrentPatient = Service.OuClinicDiagnosis.GetOuPatientQry(_mzRegId);
                // Existing execution rows; DealExecuteDtl uses them to collect deletion IDs and to
                // avoid a second skin test row.
                this.OuExecuteList = Service.DBClientService.GetList<OuExecute>("MzRegId = @0", _mzRegId);//加载执行列表数据

                //获取绑定用法列表
                BsUsageList = Config.Common.UtilsLocCache.GetCache<BsUsage>(t => t.IsActive && (t.IsMzDrop || t.IsMzReject), true);

                //获取绑定频率列表
                BsFrequencyList = Config.Common.UtilsLocCache.GetCacheAll<BsFrequency>(true);

                // Exam summaries are carried in the plan unchanged.
                TreatmentPlanInfo.TjSummaryList = Service.DBClientService.GetList<TjSummary>("MzRegId = @0", _mzRegId);
                //所有检查类的项目都不能保存执行项目表中
                TreatmentPlanInfo.TjRecordList = Service.DBClientService.GetList<TjItemRecord>("MzRegId = @0", _mzRegId).FindAll(t => t.IsCharge == false);
                // SingleOrDefault yields null when no recipe has this ID and throws on duplicates;
                // ItemCheckExecute later reads OuRecipe.ID and OuRecipe.RecipeNum.
                OuRecipe = Service.DBClientService.GetList<OuRecipe>("ID = @0", _recipeId).SingleOrDefault();
                // The plan holds only this one recipe.
                TreatmentPlanInfo.RecipeList = new List<OuRecipe> { OuRecipe };

                TreatmentPlanInfo.CurrentPatient = CurrentPatient;

                // Only the first doctor record for the registration is attached.
                TreatmentPlanInfo.ademr = Service.OuClinicDiagnosis.GetAdEmr(_mzRegId).FirstOrDefault();//获取门诊医师记录数据
                //VIP结费项目
                if (CurrentPatient.IsVip)
                {
                    // Only active entitlements for the patient's VIP card are loaded.
                    LstVipReckoningCharge = Service.DBClientService.GetList<VipReckoningCharge>("VipCardID =@0 and IsActive", CurrentPatient.VipCardID);
                }
            }
            catch (Exception err)
            {
                // Any failure stops loading at that step and is shown as a message; fields loaded
                // before it keep their values.
                FrmMessageRemind.Show(err.Message);
            }

        }

        /// <summary>
        /// VIP优惠判断
        /// </summary>
        /// <param name="uordtl"></param>
        private void ItemDiscDiag(UspOuRecipeDtl uordtl)
        {
            // Sets IsVipDeduction, PriceDiag, AmountPay, AmountDiscount and DiscDiag on the item,
            // treating VipDiscount as a percentage.
            if (CurrentPatient.IsVip)
            {
                int vipCount = 0;//vip卡剩余项目赠送次数
                VipReckoningCharge vipinfo = LstVipReckoningCharge.Find(t => t.ItemId == uordtl.ItemID);
                if (vipinfo != null)
                {
                    // Remaining free uses are total minus consumed; without an entitlement the
                    // count stays 0.
                    vipCount = vipinfo.TotalCount - vipinfo.ConsumeCount;
                    uordtl.VipLeftCount = vipCount;
                }
                // With no free uses left, the entitlement's special price replaces PriceDiag when
                // it has one, and then the card percentage is applied.
                if (vipCount <= 0)
                {
                    uordtl.IsVipDeduction = false;
                    if (vipinfo != null && vipinfo.IsDiscount) uordtl.PriceDiag = vipinfo.DiscountPrice;
                    uordtl.AmountPay = uordtl.Totality * uordtl.PriceDiag * (CurrentPatient.VipDiscount / 100);
                    uordtl.AmountDiscount = uordtl.Totality * uordtl.PriceDiag * (1 - CurrentPatient.VipDiscount / 100);
                    uordtl.DiscDiag = CurrentPatient.VipDiscount;
                }
                else
                {
                    uordtl.IsVipDeduction = false;
                    // Asks whether to use the free uses; the answers pick one of three pricing
                    // paths.
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("项目【{0}】剩余{1}次赠送可使用，确定使用赠送项目？", uordtl.Name, vipCount), "系统提示");
                    if (msg == true)//赠送使用
                    {
                        uordtl.IsVipDeduction = true;
                        uordtl.DiscDiag = CurrentPatient.VipDiscount;
                        // Only the quantity above the free uses is paid, at the card percentage.
                        // For example, Totality 5, 2 free uses, PriceDiag 10 and DiscDiag 90 give
                        // AmountPay 3*10*90/100 = 27 and AmountDiscount 50-27 = 23.
                        uordtl.AmountPay = (uordtl.Totality - vipCount > 0 ? uordtl.Totality - vipCount : 0) * uordtl.PriceDiag * uordtl.DiscDiag / 100;
                        uordtl.AmountDiscount = uordtl.Totality * uordtl.PriceDiag - uordtl.AmountPay;
                    }
                    else if (vipinfo.IsDiscount)//优惠使用
                    {
                        // Free uses were declined but a special price exists, so the user may take
                        // that price instead.
                        msg = FrmMessageBox.ShowDialog(string.Format("项目【{0}】的优惠价为【{1}】，确定使用优惠价？", uordtl.Name, vipinfo.DiscountPrice), "系统提示");
                        // Declining this too leaves the price and amounts as they were.
                        if (msg == true)
                        {
                            uordtl.IsVipDeduction = false;
                            uordtl.DiscDiag = CurrentPatient.VipDiscount;
                            uordtl.PriceDiag = vipinfo.DiscountPrice;
                            // At the special price the full quantity is paid and no discount
                            // amount is recorded.
                            uordtl.AmountPay = uordtl.PriceDiag * uordtl.Totality;
                            uordtl.AmountDiscount = 0;
                        }
                    }
                    else
                    {
                        // Free uses were declined and there is no special price, so the card
                        // percentage applies.
                        uordtl.IsVipDeduction = false;
                        if (vipinfo != null && vipinfo.IsDiscount) uordtl.PriceDiag = vipinfo.DiscountPrice;
                        uordtl.AmountPay = uordtl.Totality * uordtl.PriceDiag * (CurrentPatient.VipDiscount / 100);
                        uordtl.AmountDiscount = uordtl.Totality * uordtl.PriceDiag * (1 - CurrentPatient.VipDiscount / 100);
                        uordtl.DiscDiag = CurrentPatient.VipDiscount;
                    }
                }

            }
            else
            {
                // Non-VIP patients pay full price; DiscDiag 100 means no discount.
                uordtl.IsVipDeduction = false;
                uordtl.AmountPay = uordtl.Totality * uordtl.PriceDiag;
                uordtl.AmountDiscount = 0;
                uordtl.DiscDiag = 100;
            }
        }
        /// <summary>
        /// 封装明细数据
        /// </summary>
        private OuRecipeDtl SetOuRecipeDtl(UspOuRecipeDtl item, int lsRepType)
        {
            // Maps a priced grid item to a new detail row for the plan, adding fixed status flags
            // and the logged-in doctor and location.
            OuRecipeDtl info = new OuRecipeDtl();
            info.ID = item.RecipeDtlId;
            info.ItemName = item.Name;
            info.ItemId = item.ItemID;
            info.UnitDiagId = item.UnitDiagID;
            info.UsageId = item.UsageId;
            info.PriceDiag = item.PriceDiag;
            info.Totality = item.Totality;
            // Percentage actually paid, derived from AmountPay; it is zero when PriceDiag is 0.
            // For a non-VIP item AmountPay equals Totality*PriceDiag, which gives 100.
            info.DiscDiag = item.PriceDiag != 0 ? (item.AmountPay / (item.Totality * item.PriceDiag) * 100) : 0;
            info.RecipeId = item.RecipeId;
            info.GroupNum = item.GroupNum;
            info.Memo = item.Memo;
            info.IsOtherFee = item.IsOtherFee;
            info.IsDisposal = item.IsDiscounts;
            info.ListNum = 1;
            info.IsAttach = false;
            info.IsCharged = false;
            info.IsIssue = false;
            info.IsBack = false;
            info.IsDoctorInput = true;
            info.LocationId = UserProfiles.LocationID;
            info.DoctorId = UserProfiles.DoctorID;
            info.PatTypeName = "";
            info.IsAutoCharge = false;
            // DealExecuteDtl only builds execution rows for details whose LsRepType is 5.
            info.LsRepType = lsRepType;
            info.TjLocationID = item.TjLocationID;
            info.IsModify = true;
            info.RecipeNum = item.RecipeNum;
            info.IsVipDeduction = item.IsVipDeduction;

            info.FrequencyId = item.FrequencyId;
            info.Days = item.Days;
            info.Dosage = item.Dosage;
            info.UnitTakeId = item.UnitTakeId;
            info.UsageId = item.UsageId;
            info.SkinTestCondition = item.SkinTestCondition;
            info.DripRates = item.DripRates;
            info.CookType = item.CookType;
            info.MemoOperID = item.MemoOperID;
            info.SpecimenCode = item.SpecimenCode; //标本编码
            info.SamlingType = item.SamlingType; //取材方式
            info.AddMemo = item.AddMemo;
            // Usage items are skipped when execution rows are generated.
            info.IsUsageItem = item.IsUsageItem;
            info.IsAcquisition = item.IsAcquisition;
            info.IsReceive = item.IsAcquisition;
            info.ReceiveTime = item.ReceiveTime;
            info.AcquisitionTime = item.AcquisitionTime;
            info.TypeTokenCode = item.TypeTokenCode;
            info.TjStatus = item.TjStatus;
            info.IsShow = 0;
            return info;
        }
        #endregion
        #region 资源清理

        /// <summary>
        /// 解锁病人
        /// </summary>
        public void UnLockPatient()
        {
            //开启病人
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                // Releases only a lock held by the current user, so another user's lock is not
                // removed here.
                if (Service.KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) == UserProfiles.UserID.ToString())
                {
                    Service.KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());

                }
            }
        }

        /// <summary>
        /// 病人欠费金额 
        /// </summary>
        private void PatDefaultCost()
        {
            if (CurrentPatient != null)
            {
                // Reads the invoice returned by GetOuInvoiceMax for this patient and the user's
                // location; positive arrears on it are shown and kept in DefaultCost, and anything
                // else resets it to 0.
                OuInvoice ouinvice = Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, UserProfiles.LocationID);
                if (ouinvice != null && ouinvice.CurrentArrears > 0)
                {
                    FrmMessageRemind.Show("该病人有欠款记录");
                    DefaultCost = ouinvice.CurrentArrears;
                }
                else
                {
                    DefaultCost = 0;
                }
            }
        }

        /// <summary>
        /// 处理执行明细数据
        /// </summary>
        private void DealExecuteDtl()
        {           
            TreatmentPlanInfo.ExecuteList.Clear();
            TreatmentPlanInfo.DelExecuteIDs.Clear();
            // Only details with LsRepType 5 that are not usage items get execution rows.
            TreatmentPlanInfo.RecipeDtlList.FindAll(t => t.LsRepType == 5 && t.IsUsageItem == false).ForEach(item =>
            {
                //处方对象已经存在
                if (item.ID > 0)
                {
                    // A saved detail's old execution rows are queued for deletion, because its
                    // rows are regenerated below from the current days and frequency.
                    TreatmentPlanInfo.DelExecuteIDs.AddRange(OuExecuteList.FindAll(t => t.RecipeDtlId == item.ID).Select(t => t.ID).ToList());//将原有的记录先加入删除集合
                }
                //皮试判断
                if (!string.IsNullOrEmpty(item.SkinTestCondition) && item.SkinTestCondition.Trim() == "需要皮试")
                {
                    // A skin test row (day 1, time 1) is added only when the item has no execution
                    // rows yet, so repeated saves do not create more.
                    if (OuExecuteList.FindAll(t => t.ItemId == item.ItemId).Count == 0)
                    {
                        TreatmentPlanInfo.ExecuteList.Add(GetOuExecute(item.ItemId, item.RecipeNum, 1, 1, true));
                    }
                }
                //执行记录判断
                if (BsUsageList.Any(t => t.ID == item.UsageId))
                {
                    // Execution rows are made only for usages in BsUsageList, the active ones
                    // flagged IsMzDrop or IsMzReject; a Days value of 0 or less yields none.
                    BsFrequency bf = BsFrequencyList.FirstOrDefault(t => t.ID == item.FrequencyId);
                    for (int i = 1; i < item.Days + 1; i++)
                    {
                        if (bf != null && bf.ID > 0)
                        {
                            // For each day 1..Days, one row is added per slot j from 1 up to
                            // the frequency's Times when the frequency is found in the cache. For
                            // example, Days 3 and Times 2 give 6 rows (day 1 times 1-2, day 2 times
                            // 1-2, day 3 times 1-2). If the frequency is not found, each day gets
                            // one row with time 1.
                            for (int j = 1; j < bf.Times + 1; j++)
                            {
                                TreatmentPlanInfo.ExecuteList.Add(GetOuExecute(item.ItemId, item.RecipeNum, i, j));
                            }
                        }
                        else TreatmentPlanInfo.ExecuteList.Add(GetOuExecute(item.ItemId, item.RecipeNum, i));
                    }

                }
            });
            // Details removed from the plan also have their existing execution rows queued for
            // deletion.
            foreach (var item in TreatmentPlanInfo.DelRecipeDtlIDs)
            {
                if (this.OuExecuteList.Any(t => t.RecipeDtlId == item))
                    TreatmentPlanInfo.DelExecuteIDs.AddRange(this.OuExecuteList.FindAll(t => t.RecipeDtlId == item).Select(t => t.ID).ToList());
            }
        }

        /// <summary>
        /// 获取门诊执行对象
        /// </summary>
        private OuExecute GetOuExecute(int itemId, string recipeNum, int day, int time = 1, bool isSkinTest = false)
        {
            // MzRegId is taken from the patient record's ID; the time defaults to 1 and the skin
            // test flag to false.
            OuExecute result = new OuExecute()
            {
                MzRegId = CurrentPatient.ID,
                ItemId = itemId,
                RecipeNum = recipeNum,
                NDay = day,
                NTime = time,
                IsSkinTest = isSkinTest
            };
            return result;
        }
        #endregion
    }
}
