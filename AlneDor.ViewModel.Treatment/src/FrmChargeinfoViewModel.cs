/*
 * Runs the charge-entry screen for the current outpatient visit. It loads the visit's stored
 * recipe details into an editable grid. The user can add billable items or item combinations,
 * change quantities and delete rows, and the grid is then saved back through the clinic diagnosis
 * service. Patient changes come in through the event aggregator and pass through the callback
 * built by CurrentPatientAmount, which reloads the patient, the rows and the totals. After each
 * grid change, the row amounts are recomputed from quantity, price and discount percent, and
 * CalculationAmount adds the visit's outstanding arrears to the amount due.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Treatment
{
    public partial class FrmChargeinfoViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Backing field for the patient whose visit is being charged; most methods below read it
        /// through CurrentPatient, and several dereference it without checking for null.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// 当前客户
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                // The field is set before the arrears lookup runs, because
                // CurrentPatientInfoAmount reads CurrentPatient and writes AccountAmount and
                // PatientArrearsAmount for the new patient; setting null just resets nothing and
                // returns 0 there.
                _currentPatient = value;
                CurrentPatientInfoAmount();
                // NurseName is filled from the user table only when a nurse id is present (not
                // INT_0) and the name is blank, so a patient object that already carries a name is
                // left alone.
                if (_currentPatient != null && _currentPatient.NurseId != INT_0 && string.IsNullOrWhiteSpace(_currentPatient.NurseName))
                {
                    //当条数据的NurseName为空时更新当条数据
                    var user = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    if (user != null) _currentPatient.NurseName = user.Name;
                }
            }
        }
        /// <summary>
        /// 判断所有的收费项目
        /// </summary>
        /// <returns></returns>
        public bool CheckOuRecipeDtlList()
        {

            // Only the row counts are compared: a grid with the same number of rows as the
            // snapshot taken in GetPatientChargeInfo returns true even if quantities were edited.
            if (LstOuRecipeDtl.Count != oldLopInfo.Count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 加载时的收费明细
        /// </summary>
        private ObservableCollection<UspToothChargeRecipeDtl> oldLopInfo;
        /// <summary>
        /// 计价列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<VipReckoningCharge> _vipItemList = new System.Collections.ObjectModel.ObservableCollection<VipReckoningCharge>();
        /// <summary>
        /// The list the item picker binds to; it is replaced by BindingChargeItem,
        /// BindingCombination and SearchExecute.
        /// </summary>
        private List<BsItem> _chargeItem;
        /// <summary>
        /// 收费项目
        /// </summary>
        public List<BsItem> ChargeItem
        {
            get { return _chargeItem; }
            set { this.SetProperty(ref _chargeItem, value); }
        }
        /// <summary>
        /// The visit's recipes as loaded by GetPatientChargeInfo; new rows take their RecipeId from
        /// the first entry here, or keep the default when no recipe has been loaded.
        /// </summary>
        private List<OuRecipe> _ouRecip;
        /// <summary>
        /// 医嘱处方
        /// </summary>
        public List<OuRecipe> OuRecipe
        {
            get { return _ouRecip; }
            set { this.SetProperty(ref _ouRecip, value); }
        }
        private System.Collections.ObjectModel.ObservableCollection<UspToothChargeRecipeDtl> _ouRecipeDtlList;
        /// <summary>
        /// 医嘱明细
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<UspToothChargeRecipeDtl> LstOuRecipeDtl
        {
            get { return _ouRecipeDtlList; }
            set { this.SetProperty(ref _ouRecipeDtlList, value); }
        }
        /// <summary>
        /// Display string of the pre-discount total, built in CalculationAmount with a leading ￥.
        /// </summary>
        private string _beforeAmount;
        /// <summary>
        /// 优惠前总金额
        /// </summary>
        public string BeforeAmount
        {
            get { return _beforeAmount; }
            set { this.SetProperty(ref _beforeAmount, value); }
        }
        /// <summary>
        /// VIP计价列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<VipReckoningCharge> VIPItemList
        {
            get { return _vipItemList; }
            set { this.SetProperty(ref _vipItemList, value); }
        }
        /// <summary>
        /// Numeric amount due including arrears; it is only assigned in the arrears branch of
        /// CalculationAmount, so without arrears it keeps its last value.
        /// </summary>
        private double _newActualAmount;
        /// <summary>
        /// 实收总金额
        /// </summary>
        public double NewActualAmount
        {
            get { return _newActualAmount; }
            set { this.SetProperty(ref _newActualAmount, value); }
        }

        /// <summary>
        /// 实收总金额
        /// </summary>
        private string _actualAmount;
        public string ActualAmount
        {
            get { return _actualAmount; }
            set { this.SetProperty(ref _actualAmount, value); }
        }
        /// <summary>
        /// Numeric amount due used for settlement; CalculationAmount sets it in both branches, with
        /// or without arrears.
        /// </summary>
        private double _thePeice;
        /// <summary>
        /// 实收金额（结算用）
        /// </summary>
        public double ThePeice
        {
            get { return _thePeice; }
            set { this.SetProperty(ref _thePeice, value); }
        }

        /// <summary>
        /// 病人欠费金额
        /// </summary>
        private string _patientArrearsAmount;
        public string PatientArrearsAmount
        {
            get { return _patientArrearsAmount; }
            set { this.SetProperty(ref _patientArrearsAmount, value); }
        }

        private string _afterAmount;
        /// <summary>
        /// 优惠后金额
        /// </summary>
        public string AfterAmount
        {
            get { return _afterAmount; }
            set { this.SetProperty(ref _afterAmount, value); }
        }
        /// <summary>
        /// Bound to the grid's read-only state; UserControlLoadedExecute sets it from the Modify
        /// permission, and a double-click add forces it back to editable.
        /// </summary>
        private bool _dgInvoiceDtlIsReadOnly = false;
        public bool DgInvoiceDtlIsReadOnly
        {
            get { return _dgInvoiceDtlIsReadOnly; }
            set { this.SetProperty(ref _dgInvoiceDtlIsReadOnly, value); }
        }
        #region 显示和隐藏价格列


        /// <summary>
        /// Holds the element returned by RoleModuleTreeHelper for the combination maintenance
        /// screen, set in RadioGropClickExecute.
        /// </summary>
        private object _layoutDisplayContent = null;
        /// <summary>
        /// 布局显示内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { this.SetProperty(ref _layoutDisplayContent, value); }
        }

        #endregion

        #region 费别属性
        /// <summary>
        /// Fee types for the category selector, including the two entries appended in
        /// LoadLstMzFeety.
        /// </summary>
        private List<BsMzFeety> _mzFeetyList;
        public List<BsMzFeety> MzFeetyList
        {
            get { return _mzFeetyList; }
            set { this.SetProperty(ref _mzFeetyList, value); }
        }
        #endregion
        #region 界面设置

        #region 组合选择
        /// <summary>
        /// Rows built from a combination's details for the selection dialog; the rows chosen there
        /// come back through SelectGroupOKCommand.
        /// </summary>
        private List<AlneDor.Model.Custom.UspToothChargeRecipeDtl> _ouRecipeDtlGroupSelectList;
        public List<AlneDor.Model.Custom.UspToothChargeRecipeDtl> OuRecipeDtlGroupSelectList
        {
            get { return _ouRecipeDtlGroupSelectList; }
            set { this.SetProperty(ref _ouRecipeDtlGroupSelectList, value, false, null); }
        } 
        #endregion
        /// <summary>
        /// True while the combination selection dialog is open; UserControlLoadedExecute returns
        /// early while it is set, and unloading clears it.
        /// </summary>
        private bool _isOpenGroupSelect;
        public bool IsOpenGroupSelect
        {
            get { return _isOpenGroupSelect; }
            set { _isOpenGroupSelect = value; }
        }
        #region 命令

        /// <summary>
        /// 切换组合和默认项目命令
        /// </summary>
        public ICommand RadioGropClickCommand { get; private set; }

        /// <summary>
        /// 加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 卸载命令
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }

        /// <summary>
        /// 两种收费项目选择
        /// </summary>
        public ICommand RadioButtonClickCommand { get; private set; }
        /// <summary>
        /// 数据记录双击命令
        /// </summary>
        public ICommand DataGridDoubleClickCommand { get; private set; }
        /// <summary>
        /// 保存收藏与修改命令
        /// </summary>
        public ICommand ButtonSaveModifyCommand { get; private set; }
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }
        /// <summary>
        /// 数据网格  编辑命令
        /// </summary>
        public ICommand DataGridCellEditEndingCommand { get; private set; }
        /// <summary>
        /// 打印
        /// </summary>
        public ICommand ButtonPrintCommand { get; private set; }
        //加载收费项目界面
        public Action ItemControlRefresh { get; set; }
        /// <summary>
        /// 收费组合点击确定按钮
        /// </summary>
        public ICommand SelectGroupOKCommand { get; set; }
        #endregion
        /// <summary>
        /// Named constants used in comparisons; INT_0 marks an absent nurse or item id, and
        /// STRING_9999 matches the ID of the combination entry added to MzFeetyList.
        /// </summary>
        public readonly int INT_ONE = 1;
        public readonly int INT_0 = 0;
        public readonly int INT_TWO = 2;
        public readonly int INT_THREE = 3;
        public readonly int INT_FOUR = 4;
        public readonly int INT_FIVE = 5;
        public readonly int INT_NINE = 9;
        public readonly string STRING_9999 = "9999";
        #endregion
        #region 事件
        /// <summary>
        /// 收藏自项目动态显示价格列
        /// </summary>
        public Action PriceVisibility;
        /// <summary>
        /// Raised by AddItemByXdRp to open the combination selection dialog; if nothing is
        /// attached, combination items cannot be added.
        /// </summary>
        public Action ShowGroupSelect;
        #endregion
        /// <summary>
        /// Loaders assigned in InitCommand and started with BeginInvoke when the view loads, so
        /// they run asynchronously and the load handler does not wait for them.
        /// </summary>
        Action ChargeItemLoader;//加载收费项目
        Action PatientChargeLoader; //加载当前患者的收费信息
        Action LstMzFeetyLoader; //加载门诊费别
        #endregion
        /// <summary>
        /// 收费项目
        /// </summary>
        List<BsItem> _chargeItemAll;
        /// <summary>
        /// Cleared by every grid edit, add or delete and set again only after a successful save.
        /// </summary>
        public bool _isSave = true;
        /// <summary>
        /// Subscriptions are made at construction, so the view model reacts to patient changes even
        /// before its view is loaded.
        /// </summary>
        public FrmChargeinfoViewModel()
        {
            IsInModify = false;
            IsPrintModify = true;
            SubscribeInit();
        }
        #region 私有方法
        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitCommand()
        {
            // The base command setup runs first; SearchCommand is assigned below but declared
            // outside this file's shown members.
            base.InitCommand();
            //加载命令
            this.UserControlLoadedCommand = new ViewModelCommand(p => this.UserControlLoadedExecute(p));
            //卸载命令
            this.UserControlUnLoadedCommand = new ViewModelCommand(p => this.UserControlUnLoadedExecute(p));
            //两种收费项目选择
            this.RadioButtonClickCommand = new ViewModelCommand(p => this.RadioButtonClickExecute(p));
            //另一种组合项目选择
            this.RadioGropClickCommand = new ViewModelCommand(p => this.RadioGropClickExecute(p));
            //数据记录双击命令
            this.DataGridDoubleClickCommand = new ViewModelCommand(p => this.DataGridDoubleClickExecute(p));
            //保存收藏与修改命令
            this.ButtonSaveModifyCommand = new ViewModelCommand(p => this.ButtonSaveModifyExecute(p));
            //删除命令
            this.ButtonDeleteClickCommand = new ViewModelCommand(p => this.ButtonDeleteClickExecute(p));
            //数据网格  编辑命令
            this.DataGridCellEditEndingCommand = new ViewModelCommand(p => this.DataGridCellEditEndingExecute(p));
            //打印
            this.ButtonPrintCommand = new ViewModelCommand(p => this.ButtonPrintExecute(p));
            //搜索
            this.SearchCommand = new ViewModelCommand(p => this.SearchExecute(p));
            //确定组合
            this.SelectGroupOKCommand = new ViewModelCommand(p => this.SelectGroupOKExecute(p));


            // The loaders are stored as Action delegates so UserControlLoadedExecute can start
            // them with BeginInvoke.
            ChargeItemLoader = LoadItem;
            PatientChargeLoader = LoadPatientRecipe;
            LstMzFeetyLoader = LoadLstMzFeety;
        }

        /// <summary>
        /// 订阅相关事件
        /// </summary>
        private void SubscribeInit()
        {
            //订阅 DcindexViewModel-删除客人
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除客人", (PatId) =>
            {
                // Clears the patient only when the deleted PatId is the one being charged; other
                // deletions are ignored.
                if (CurrentPatient != null && CurrentPatient.PatId == PatId)
                {
                    CurrentPatient = null;
                }
            });
            // One callback instance is shared by the published request and the two subscriptions
            // below, so every source of a patient goes through the same reload logic.
            Action<uspHisOuPatientQry> method = CurrentPatientAmount();

            // Hands the callback along with the request on the "DicindexViewModel-最新当前病人" topic,
            // so the current patient can be passed back into this view model.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", method);

            //订阅 FrmChargeinfoViewModel-当前病人
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前病人", method);

            //订阅 FrmChargeinfoViewModel-要刷新的项目ID
            EventAggregatorInstance.Subscribe<int>(this, "FrmChargeinfoViewModel-要刷新的项目ID", itemId =>
            {
                if (LstOuRecipeDtl == null)
                {
                    return;
                }
                // Active units are read once from the local cache and used to resolve each
                // refreshed row's unit name.
                var lstUnit = UtilsLocCache.GetCache<BsUnit>(t => t.IsActive);

                // Every row holding the changed item is refreshed with its new name, price, unit
                // and usage, and its amounts are recomputed from the row's own quantity and
                // discount; a lookup that returns ID INT_0 leaves that row unchanged.
                foreach (var item in LstOuRecipeDtl)
                {
                    if (itemId == item.ItemID)
                    {
                        var itemModel = AlneDor.Config.Service.DBClientService.GetModelByID<BsItem>(itemId);
                        if (itemModel.ID == INT_0)
                        {
                            continue;
                        }
                        item.Name = itemModel.Name;
                        item.PriceDiag = itemModel.PriceDiag;
                        item.UnitDiagID = itemModel.UnitDiagId;
                        item.Totality = item.Amount * item.PriceDiag;// 总计为 总数量*项目单价
                        // With DiscDiag 80, PriceDiag 50 and Amount 2: Totality is 100,
                        // AmountDiscount is 2×50×0.2 = 20 and AmountPay is 2×50×0.8 = 80.
                        item.AmountDiscount = item.Amount * item.PriceDiag * (1 - item.DiscDiag / (double)100);
                        item.AmountPay = item.Amount * item.PriceDiag * (item.DiscDiag / (double)100);
                        item.UnitDiag = lstUnit.FirstOrDefault(t => t.ID == itemModel.UnitDiagId).Name;
                        item.Usage = itemModel.Memo;
                    }
                }
                CalculationAmount();
                // A deep copy is assigned back so the bound property receives a new collection
                // instance holding the updated rows.
                LstOuRecipeDtl = LstOuRecipeDtl.DeepClone() as ObservableCollection<UspToothChargeRecipeDtl>;
            });

            //订阅 FrmChargeinfoViewModel-刷新收费项目
            EventAggregatorInstance.Subscribe<string>(this, "FrmChargeinfoViewModel-刷新收费项目", (str) =>
            {
                // ItemControlRefresh is called without a null check, so the view must have
                // attached it before this event is published.
                ItemControlRefresh();
                // An empty fee id rebinds the item picker to all fee types.
                BindingChargeItem("");
            });
            // 同其他界面：门诊工作首页已给了病人时不换成门诊首页的
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (CurrentPatient == null) method(usp); });
        }
        /// <summary>
        /// Builds the callback that switches the screen to another patient. It ignores null and the
        /// patient already shown. It then reloads the patient by ID, clears and reloads the rows
        /// and recomputes the totals. When the visit has arrears, it reminds the user of the
        /// amount.
        /// </summary>
        private Action<uspHisOuPatientQry> CurrentPatientAmount()
        {
            return patientInfo =>
            {
                if (patientInfo == null)
                {
                    return;
                }
                if (CurrentPatient == null || CurrentPatient.ID != patientInfo.ID)
                {
                    // The patient is reloaded from the service instead of using the passed object,
                    // so the screen works on the stored visit data; if nothing is found the
                    // callback stops with CurrentPatient null.
                    CurrentPatient = AlneDor.Config.Service.OuClinicDiagnosis.GetOuPatientQry(patientInfo.ID);
                    if (CurrentPatient == null)
                    {
                        return;
                    }
                    LstOuRecipeDtl = new System.Collections.ObjectModel.ObservableCollection<AlneDor.Model.Custom.UspToothChargeRecipeDtl>();
                    LoadPatientRecipe();
                    CalculationAmount();
                    // CurrentPatientInfoAmount queries the arrears on each call; here it runs up
                    // to three times, besides the call made by the CurrentPatient setter.
                    if (CurrentPatientInfoAmount() > 0)
                    {
                        AlneDor.Client.Base.FrmMessageRemind.Show(string.Format("该患者欠费{0}元", CurrentPatientInfoAmount()));
                        PatientArrearsAmount = "￥" + CurrentPatientInfoAmount().ToString();
                    }

                    return;
                }
            };
        }
        #endregion
        #region 命令执行
        /// <summary>
        /// 切换组合和默认点击
        /// </summary>
        /// <param name="parameter"></param>
        private void RadioGropClickExecute(object parameter)
        {
            // The operation functions for the current user are fetched with the fixed window id,
            // and the combination maintenance screen opens only if one of them has FunctionId 1.
            _lstUspWindowOperFunction = Config.Service.CommonServices.GetUspWindowOperFunction(41, Config.UserProfiles.UserID);

            if (!_lstUspWindowOperFunction.Where(t => t.FunctionId == 1).Any())
            {
                return;
            }
            LayoutDisplayContent = Config.RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmComboMaintain");
        }
        /// <summary>
        /// 收费组合点击确定按钮
        /// </summary>
        private void SelectGroupOKExecute(object parameter)
        {
            //将选中列表项添加到界面上的列表
            if (parameter == null || !(parameter is System.Collections.IList))
            {
                return;
            }
            // Each selected row is merged into the grid by AddItemToLstOuRecipeDtl, so a selected
            // item that is already present, uncharged and at the same price adds its quantity to
            // that row.
            var list = parameter as System.Collections.IList;
            for (int i = 0; i < list.Count; i++)
            {
                AddItemToLstOuRecipeDtl(list[i] as UspToothChargeRecipeDtl);
            }
            LstOuRecipeDtl = LstOuRecipeDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspToothChargeRecipeDtl>;
            CalculationAmount();
        }
        /// <summary>
        /// 加载命令执行
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {
            // While the combination dialog is open, a Loaded event leaves the rows and totals
            // untouched.
            if (IsOpenGroupSelect)
            {
                return;
            }

            // Without a patient, a control hosted in a Panel removes itself and shows a reminder;
            // a null or non-element parameter, as passed after saving, skips this check.
            if (CurrentPatient == null && parameter is System.Windows.FrameworkElement)
            {
                var control = parameter as System.Windows.FrameworkElement;
                if (control.Parent is Panel)
                {
                    var panel = control.Parent as Panel;
                    panel.Children.Remove(control);
                    AlneDor.Client.Base.FrmMessageRemind.Show("请先选择患者！", "系统提示");
                    return;
                }
            }
            // The grid is editable only when the user has the Modify right for this module.
            if (IsCanAccessThisModule(AlneDor.Config.FuctionAccess.Modify, true))
            {
                DgInvoiceDtlIsReadOnly = false;
            }
            else
            {
                DgInvoiceDtlIsReadOnly = true;
            }
            // These three loaders start asynchronously and are not awaited; PatientChargeLoader
            // calls GetPatientChargeInfo, which also runs synchronously below, so the rows are
            // loaded twice.
            LstMzFeetyLoader.BeginInvoke(null, null);

            ChargeItemLoader.BeginInvoke(null, null);

            PatientChargeLoader.BeginInvoke(null, null);

            CurrentPatientInfoAmount();

            GetPatientChargeInfo();

            // Totals are computed from the rows loaded synchronously just above.
            CalculationAmount();
        }
        /// <summary>
        /// 卸载命令执行
        /// </summary>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // 组合选择框随本界面一同关闭，再次打开时照常载入
            IsOpenGroupSelect = false;
            if (LstOuRecipeDtl == null)
            {
                return;
            }
            // Clear empties the existing collection instance instead of replacing it, so the grid
            // shows no rows when the view is next loaded until the reload runs.
            LstOuRecipeDtl.Clear();
        }
        /// <summary>
        /// 切换项目
        /// </summary>
        /// <param name="parameter"></param>
        private void RadioButtonClickExecute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }
            // The fee id "9999" is the combination entry added in LoadLstMzFeety and shows
            // combinations instead of items; any other value is treated as a fee type id.
            if (parameter.ToString() == STRING_9999)
            {
                BindingCombination();
                // PriceVisibility is called without a null check, so the view must have attached
                // it.
                PriceVisibility();
            }
            else
            {
                BindingChargeItem(parameter.ToString());
            }
        }
        /// <summary>
        /// 数据记录双击命令
        /// </summary>
        private void DataGridDoubleClickExecute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            // CurrentPatient is read here without a null check. The load step removes the control
            // when no patient is selected. The charged state is read from the stored visit, since
            // the patient copy is kept for the session and the visit may have been charged since.
            if (AlneDor.Config.Service.DBClientService.GetModelByID<AlneDor.Model.OuHosInfo>(CurrentPatient.ID).IsCharge)
            {
                AlneDor.Client.Base.FrmMessageRemind.Show("该病人已经结账不可以修改收费信息！", "系统提示");
                return;
            }
            BsItem selectedItem = null;
            // The parameter may be an item tile, whose item is loaded by ID, or a BsItem from the
            // list; anything else is ignored.
            if (parameter is AlneDor.Client.Base.BaseControl.BsItemControl)
            {
                var control = parameter as AlneDor.Client.Base.BaseControl.BsItemControl;
                selectedItem = AlneDor.Config.Service.DBClientService.GetModelByID<BsItem>(control.ItemID);
            }
            else if (parameter is BsItem)
            {
                selectedItem = parameter as BsItem;
            }
            else
            {
                return;
            }
            DgInvoiceDtlIsReadOnly = false;

            // Combination items only open the selection dialog here; their rows are added later by
            // SelectGroupOKExecute, so the totals computed next do not include them yet.
            if (selectedItem.IsXdRp)
            {
                AddItemByXdRp(selectedItem.ID);
            }
            else
            {
                AddItemByBsItem(selectedItem);
            }
            CalculationAmount();
            // Any add marks the screen as unsaved and blocks printing until a save succeeds.
            _isSave = false;
            IsInModify = true;
            IsPrintModify = false;
        }
        /// <summary>
        /// 选择的不是组合项目
        /// </summary>
        /// <param name="bsItem"></param>
        void AddItemByBsItem(AlneDor.Model.BsItem bsItem)
        {
            // Only a row that is not yet charged and has the item's present price is merged (as on
            // 诊室 and 治疗方案). Otherwise adding it again starts a new row with quantity 1.
            var chargeRecipeDtl = LstOuRecipeDtl.FirstOrDefault(t => t.IsCharged == false && t.ItemID == bsItem.ID && t.PriceDiag == bsItem.PriceDiag);
            // The matched row's quantity rises by one, its discount is set again from the current
            // VIP rule and all three amounts are recomputed.
            if (chargeRecipeDtl != null)
            {
                chargeRecipeDtl.ID = chargeRecipeDtl.ID;
                chargeRecipeDtl.Amount += 1;
                chargeRecipeDtl.ItemID = chargeRecipeDtl.ItemID;
                // The VIP discount percent is applied only to items marked as discountable and
                // only when the patient's discount is positive; otherwise 100 means full price.
                chargeRecipeDtl.DiscDiag = bsItem.IsDiscounts && CurrentPatient.VipDiscount > 0 ? CurrentPatient.VipDiscount : 100;
                chargeRecipeDtl.AmountDiscount = chargeRecipeDtl.Amount * chargeRecipeDtl.PriceDiag * (1 - chargeRecipeDtl.DiscDiag / (double)100);
                chargeRecipeDtl.AmountPay = chargeRecipeDtl.Amount * chargeRecipeDtl.PriceDiag * (chargeRecipeDtl.DiscDiag / (double)100);
                chargeRecipeDtl.Totality = chargeRecipeDtl.Amount * chargeRecipeDtl.PriceDiag;
                chargeRecipeDtl.IsModify = true;
            }
            else
            {
                // A new row starts at quantity 1 with the item's current price, unit and usage and
                // no RecipeDtlId, so saving treats it as a new detail and deleting it touches no
                // stored detail.
                UspToothChargeRecipeDtl ouRecipeDtl = new UspToothChargeRecipeDtl();
                if (OuRecipe != null)
                {
                    ouRecipeDtl.RecipeId = OuRecipe.Select(t => t.ID).FirstOrDefault();
                }
                ouRecipeDtl.Name = bsItem.Name;
                ouRecipeDtl.ItemID = bsItem.ID;
                ouRecipeDtl.PriceDiag = bsItem.PriceDiag;
                ouRecipeDtl.UnitDiag = UtilsLocCache.GetCacheByID<BsUnit>(bsItem.UnitDiagId).Name;
                ouRecipeDtl.UnitDiagID = bsItem.UnitDiagId;
                ouRecipeDtl.Amount = 1;
                // For example, with VipDiscount 90 and a discountable item at 200, the new row has
                // Totality 200, AmountPay 180 and AmountDiscount 20.
                ouRecipeDtl.DiscDiag = bsItem.IsDiscounts && CurrentPatient.VipDiscount > 0 ? CurrentPatient.VipDiscount : 100;
                ouRecipeDtl.AmountDiscount = ouRecipeDtl.Amount * ouRecipeDtl.PriceDiag * (1 - ouRecipeDtl.DiscDiag / (double)100);
                ouRecipeDtl.AmountPay = ouRecipeDtl.Amount * ouRecipeDtl.PriceDiag * (ouRecipeDtl.DiscDiag / (double)100);
                ouRecipeDtl.Totality = ouRecipeDtl.Amount * ouRecipeDtl.PriceDiag;
                ouRecipeDtl.IsModify = true;
                ouRecipeDtl.Usage = bsItem.UsageId > 0 ? UtilsLocCache.GetCacheByID<BsUsage>(bsItem.UsageId).Name : "";
                LstOuRecipeDtl.Add(ouRecipeDtl);
            }
            // Replacing the collection with a deep copy means row objects held before this point
            // are no longer members of LstOuRecipeDtl.
            LstOuRecipeDtl = LstOuRecipeDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspToothChargeRecipeDtl>;
        }
        /// <summary>
        /// 选择的是组合项目
        /// </summary>
        /// <param name="itemID"></param>
        void AddItemByXdRp(int itemID)
        {
            if ((ShowGroupSelect == null))
            {
                return;
            }
            // The flag is set before the dialog is shown so a Loaded event raised while it opens
            // does not reload the screen.
            IsOpenGroupSelect = true;
            ShowGroupSelect();
            var datagroup = AlneDor.Config.Service.DBClientService.GetList<BsXdRpDtl>("XdRpId = @0", itemID);
            var xdListDtl = new List<UspToothChargeRecipeDtl>();
            foreach (var rp in datagroup)
            {
                UspToothChargeRecipeDtl ouRecipeDtl = new UspToothChargeRecipeDtl();
                var item = AlneDor.Config.Service.DBClientService.GetModelByID<BsItem>(rp.ItemId);
                if (OuRecipe != null)
                {
                    ouRecipeDtl.RecipeId = OuRecipe.Select(t => t.ID).FirstOrDefault();
                }
                ouRecipeDtl.Name = item.Name;
                ouRecipeDtl.ID = rp.ID;
                ouRecipeDtl.ItemID = rp.ItemId;
                ouRecipeDtl.PriceDiag = item.PriceDiag;
                ouRecipeDtl.UnitDiag = UtilsLocCache.GetCacheByID<BsUnit>(rp.UnitTakeId).Name;
                ouRecipeDtl.UnitDiagID = rp.UnitTakeId;
                ouRecipeDtl.Amount = rp.Dosage;
                ouRecipeDtl.DiscDiag = 100;//组合内项目全额收费

                ouRecipeDtl.AmountDiscount = ouRecipeDtl.Amount * ouRecipeDtl.PriceDiag * (1 - ouRecipeDtl.DiscDiag / (double)100);
                ouRecipeDtl.AmountPay = ouRecipeDtl.Amount * ouRecipeDtl.PriceDiag * (ouRecipeDtl.DiscDiag / (double)100);
                ouRecipeDtl.Totality = ouRecipeDtl.Amount * ouRecipeDtl.PriceDiag;

                ouRecipeDtl.IsModify = true;

                ouRecipeDtl.Usage = item.UsageId > 0 ? AlneDor.Config.Service.DBClientService.GetModelByID<BsUsage>(item.UsageId).Name : "";
                ouRecipeDtl.Xdrpid = itemID;
                xdListDtl.Add(ouRecipeDtl);
            }
            OuRecipeDtlGroupSelectList = xdListDtl;
        }

        /// <summary>
        /// 保存修改
        /// </summary>
        private void ButtonSaveModifyExecute(object parameter)
        {
            // The whole grid, including rows already charged, is sent with the current location,
            // hospital and doctor; the service's message is shown whether the save succeeded or
            // not.
            ReturnValue reValue = AlneDor.Config.Service.OuClinicDiagnosis.SaveOuClinicDiagnosis(LstOuRecipeDtl.ToList(), CurrentPatient, Config.UserProfiles.LocationID, Config.UserProfiles.HospitalID, Config.UserProfiles.DoctorID, false);
            AlneDor.Client.Base.FrmMessageRemind.Show(reValue.ErrorMsg);
            if (reValue.ErrorCode != 0)
            {
                // A refused save keeps the grid as the user left it, as the other recipe screens do.
                return;
            }
            //重新加载列表
            UserControlLoadedExecute(null);

            EventAggregatorInstance.Publish<string>("", "DcindexViewModel-刷新病人");
            //通知刷新患者缓存
            EventAggregatorInstance.Publish<int>(CurrentPatient.ID, "P2P通知刷新--新建患者刷新缓存-Send");
            _isSave = true;
            IsInModify = false;
            IsPrintModify = true;
        }


        /// <summary>
        /// 删除item命令执行
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // Printing is disabled as soon as a delete is attempted, even if the user then cancels
            // or the row turns out to be charged.
            IsPrintModify = false;
            if (parameter == null || !(parameter is UspToothChargeRecipeDtl))
            {
                return;
            }
            var UspToothChargeRecipeDtl = parameter as UspToothChargeRecipeDtl;
            if (AlneDor.Client.Base.FrmMessageBox.ShowDialog(string.Format("是否删除项目：{0} ？", UspToothChargeRecipeDtl.Name), "系统提示") == false)
            {
                return;
            }
            // Charged rows are refused after the confirmation dialog, so the user is asked first
            // and then told the row cannot be deleted.
            if (UspToothChargeRecipeDtl.IsCharged)
            {
                AlneDor.Client.Base.FrmMessageRemind.Show("该项已结账不可以删除！", "系统提示");
                return;
            }
            //移除删除的项
            LstOuRecipeDtl.Remove(UspToothChargeRecipeDtl);

            //如果 RecipeDtlId 大于0  为数据库中存在的项 则执行删除操作
            if (UspToothChargeRecipeDtl.RecipeDtlId > 0)
            {
                AlneDor.Config.Service.DBClientService.DeleteModelByID<AlneDor.Model.OuRecipeDtl>(UspToothChargeRecipeDtl.RecipeDtlId);
            }
            //  如果 RecipeID 大于 0 处方已存在 但处方中明细个数为0 则删除处方
            if (UspToothChargeRecipeDtl.RecipeId > 0)
            {
                // When no remaining grid row belongs to a stored recipe, the visit's DiagnDept is
                // reset to 0.
                if (LstOuRecipeDtl.Count(t => t.RecipeId > 0) == 0)
                {
                    //门诊诊断_诊疗科室为0
                    var hos = AlneDor.Config.Service.DBClientService.GetModelByID<AlneDor.Model.OuHosInfo>(CurrentPatient.ID);
                    hos.DiagnDept = 0;
                    AlneDor.Config.Service.DBClientService.Update(hos);
                }
                //注意 OuRecipeDtl 检验列表中 疗程医嘱是 不可以直接删除的 只可以停止 停止后医嘱 可以 删除
                var lstOuRecipeDtl = AlneDor.Config.Service.DBClientService.GetList<OuRecipeDtl>("RecipeId = @0", UspToothChargeRecipeDtl.RecipeId).Where(t => t.IsDisposal).ToList();

                if (LstOuRecipeDtl.Where(t => t.RecipeId == UspToothChargeRecipeDtl.RecipeId).Count() == 0 && lstOuRecipeDtl != null && lstOuRecipeDtl.Count() == 0)
                {
                    AlneDor.Config.Service.DBClientService.DeleteModelByID<AlneDor.Model.OuRecipe>(UspToothChargeRecipeDtl.RecipeId);
                }
            }

            // Totals are recomputed after the delete and the screen is marked unsaved.
            CalculationAmount();
            _isSave = false;
            IsInModify = true;
        }

        /// <summary>
        /// 数据网格  编辑命令执行
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridCellEditEndingExecute(object parameter)
        {
            if (parameter == null || !(parameter is IList<System.Windows.Controls.DataGridCellInfo>))
            {
                return;
            }
            var list = parameter as IList<System.Windows.Controls.DataGridCellInfo>;
            foreach (var item in list)
            {
                if (!(item.Item is UspToothChargeRecipeDtl))
                {
                    continue;
                }
                UspToothChargeRecipeDtl UspToothChargeRecipeDtl = item.Item as UspToothChargeRecipeDtl;
                var oldAmount = UspToothChargeRecipeDtl.Amount;

                //如果 数量修改不是数据库中 数据类型 配置中数据需要转换 不能强制转换为 int 64
                int intNumber;
                // The edited quantity is rounded-tripped through its string form: a whole value
                // such as 3 parses and is stored as 3, while a value such as 2.5 does not parse
                // and is kept as entered.
                if (Int32.TryParse(UspToothChargeRecipeDtl.Amount.ToString(), out intNumber))
                {
                    UspToothChargeRecipeDtl.Amount = intNumber;
                }

                if (UspToothChargeRecipeDtl.Amount <= 0)
                {
                    UspToothChargeRecipeDtl.Amount = oldAmount;
                }
                //数量跟着变化（优惠一次，所有项目优惠）
                var lstInfo = LstOuRecipeDtl.Where(t => t.ItemID == UspToothChargeRecipeDtl.ItemID).ToList();
                if (lstInfo.Count > 0 && CheckIsDiscount(UspToothChargeRecipeDtl))
                {
                    lstInfo.ForEach(t =>
                    {
                        t.Amount = UspToothChargeRecipeDtl.Amount;
                        t.AmountDiscount = t.Amount * t.PriceDiag * (1 - t.DiscDiag / (double)100);
                        t.AmountPay = t.Amount * t.PriceDiag * (t.DiscDiag / (double)100);
                        t.Totality = t.Amount * t.PriceDiag;
                        t.Usage = t.Usage;
                        t.IsModify = true;
                    });
                }
                // The deep copy is made after each edited cell, so later cells in the same list
                // refer to rows from the earlier collection.
                LstOuRecipeDtl = LstOuRecipeDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspToothChargeRecipeDtl>;
            }
            CalculationAmount();
            _isSave = false;

        }

        /// <summary>
        /// Returns true when the item is marked as discountable; for other items it returns true
        /// only when the row is charged at full price (DiscDiag 100), so a row with any other
        /// discount keeps its quantity to itself.
        /// </summary>
        private bool CheckIsDiscount(UspToothChargeRecipeDtl UspToothChargeRecipeDtl)
        {
            //如果修改的项目可以优惠，改变优惠一次
            //1.项目是按比例优惠的项目
            int itemID = UspToothChargeRecipeDtl.ItemID;
            var item = AlneDor.Config.Service.DBClientService.GetModelByID<BsItem>(itemID);
            if (item.IsDiscounts)
            {
                return true;
            }
            //2.优惠一次的都是优惠的
            if (UspToothChargeRecipeDtl.DiscDiag != 100)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打印命令执行
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonPrintExecute(object parameter)
        {
            //设置患者信息
            var reportParam = new List<Microsoft.Reporting.WinForms.ReportParameter>();

            // Patient fields and the clinic name from the user profile are passed as report
            // parameters; the rows themselves go to the "Charge" report as its data.
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("CardNo", CurrentPatient.CardNo));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("MzRegNo", CurrentPatient.MzRegNo));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatientName", CurrentPatient.PatientName));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("AgeString", CurrentPatient.AgeString));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("Sex", CurrentPatient.Sex));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatTypeName", CurrentPatient.PatTypeName));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("DoctorName", CurrentPatient.DoctorName));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("NurseName", CurrentPatient.NurseName));
            reportParam.Add(new Microsoft.Reporting.WinForms.ReportParameter("ClinicName", Config.UserProfiles.LocationName));

            Reports.ReportHelper.PrintPreview("Charge", LstOuRecipeDtl, reportParam);
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchExecute(object parameter)
        {
            // The name match is case-sensitive, while PyCode, WbCode and Code are compared in
            // upper case; a blank search leaves the current list unchanged.
            string searchStr = parameter.ToString().Trim();
            if (string.IsNullOrWhiteSpace(searchStr) || _chargeItemAll == null)
                return;
            // Filtering starts from _chargeItemAll, the last fee-type list bound, not from the
            // combination list shown by BindingCombination.
            ChargeItem = _chargeItemAll.Where(t => t.Name.Contains(searchStr) || t.PyCode.ToUpper().Contains(searchStr.ToUpper()) || t.WbCode.ToUpper().Contains(searchStr.ToUpper()) || t.Code.ToUpper().Contains(searchStr.ToUpper())).ToList();
        }
        /// <summary>
        /// 程序是否关闭
        /// </summary>
        /// <returns></returns>
        public bool CanCloes()
        {
            // Same count-only comparison as CheckOuRecipeDtlList.
            if ((LstOuRecipeDtl.Count != oldLopInfo.Count))
                return false;
            else
                return true;
        }
        /// <summary>
        /// 添加项到收费项目列表
        /// </summary>
        private void AddItemToLstOuRecipeDtl(UspToothChargeRecipeDtl chargeRecipeDtl)
        {
            // Uses the same merge rule as AddItemByBsItem. An uncharged row with the same item and
            // price takes the incoming quantity, and keeps its own discount. For example, an
            // existing quantity of 2 plus a combination quantity of 3 gives 5. Any other row is
            // added as the object passed in.
            var itemM = LstOuRecipeDtl.FirstOrDefault(t => t.IsCharged == false && t.ItemID == chargeRecipeDtl.ItemID && t.PriceDiag == chargeRecipeDtl.PriceDiag);
            if (itemM != null)
            {
                itemM.Amount = itemM.Amount + chargeRecipeDtl.Amount;
                itemM.AmountDiscount = itemM.Amount * itemM.PriceDiag * (1 - itemM.DiscDiag / (double)100);
                itemM.AmountPay = itemM.Amount * itemM.PriceDiag * (itemM.DiscDiag / (double)100);
                itemM.Totality = itemM.Amount * itemM.PriceDiag;
                itemM.IsModify = true;
            }
            else
            {
                LstOuRecipeDtl.Add(chargeRecipeDtl);
            }
        }
        #endregion
        #region 私有方法
        private void LoadLstMzFeety()
        {
            // Only active fee types are listed, and the two extra entries are added before sorting
            // by OrderBy.
            List<BsMzFeety> mzFeetys = AlneDor.Config.Service.DBClientService.GetList<BsMzFeety>("IsActive");
            //为费别添加空白对象
            mzFeetys.Add(new BsMzFeety() { ID = INT_0, Name = "全部", IsActive = true, OrderBy = INT_0 });
            //为费别添加一个收费组合
            mzFeetys.Add(new AlneDor.Model.BsMzFeety() { ID = 9999, Name = "收费组合", IsActive = true, OrderBy = 9999 });
            // "全部" uses ID 0, which BindingChargeItem treats as all fee types, and "收费组合" uses ID
            // 9999, which RadioButtonClickExecute turns into the combination view.
            MzFeetyList = mzFeetys.OrderBy(t => t.OrderBy).ToList();
        }
        /// <summary>
        /// 根据收费类别绑定项目
        /// </summary>
        /// <param name="strFeeId"></param>
        private void BindingChargeItem(string strFeeId)
        {
            // An empty string, "0" or a value that does not parse all leave feeID at 0.
            int feeID = 0;
            if (!string.IsNullOrWhiteSpace(strFeeId) && strFeeId != "0")
            {
                int.TryParse(strFeeId, out feeID);
            }
            // Both the full list and the displayed list get the same result, so SearchExecute
            // filters within this fee type.
            _chargeItemAll = ChargeItem = AlneDor.Config.Service.OuCharge.GetChargeItems(feeID, AlneDor.Config.UserProfiles.LocationID);
        }
        /// <summary>
        ///  显示配置的收费组合
        /// </summary>
        private void BindingCombination()
        {
            var data = AlneDor.Config.Service.OuCharge.GetlstBsXdRpItems(AlneDor.Config.UserProfiles.LocationID);
            var list = new List<BsItem>();
            foreach (var t in data)
            {
                
                // A combination is listed when its LsOpenType is 3, when it is 2 and its
                // LocationId matches the user's location, or when it is 1 and its OperId matches
                // the user; other types are skipped.
                if ((t.LsOpenType == 3) ||
                     (t.LsOpenType == 2 && t.LocationId == AlneDor.Config.UserProfiles.LocationID)|| 
                     (t.LsOpenType == 1 && t.OperId == AlneDor.Config.UserProfiles.UserID))
                {
                    // Combinations are shown as BsItem entries with IsXdRp set, which routes a
                    // double-click to AddItemByXdRp, and with the combination's Amount as the
                    // displayed price.
                    list.Add(new BsItem() { ID = t.ID, Name = t.Name, IsXdRp = true,PriceDiag=t.Amount, Code = t.Code ?? "", PyCode = t.PyCode ?? "", WbCode = t.WbCode ?? "" });
                }
            }
            ChargeItem = list;
        }
        /// <summary>
        /// 获取患者的收费信息
        /// </summary>
        public void GetPatientChargeInfo()
        {
            if (CurrentPatient == null)
            {
                return;
            }
            var lstOuRecipeDtl = new List<UspToothChargeRecipeDtl>();
            //获取处方信息
            OuRecipe = AlneDor.Config.Service.DBClientService.GetList<OuRecipe>("MzRegId = @0 ", CurrentPatient.ID);
            if (!OuRecipe.Any())
            {
                return;
            }
            int[] recipeIds = OuRecipe.Select(t => t.ID).ToArray();
            for (int recipeId = 0; recipeId < recipeIds.Count(); recipeId++)
            {
                var ouRecipeDtlDto = AlneDor.Config.Service.DBClientService.GetList<OuRecipeDtl>("RecipeId=@0", recipeIds[recipeId]);
                foreach (var recipeDtl in ouRecipeDtlDto)
                {
                    UspToothChargeRecipeDtl UspToothChargeRecipeDtl = new UspToothChargeRecipeDtl();
                    UspToothChargeRecipeDtl.ID = recipeDtl.ID;
                    UspToothChargeRecipeDtl.ItemID = recipeDtl.ItemID;
                    UspToothChargeRecipeDtl.Name = recipeDtl.ItemName;
                    UspToothChargeRecipeDtl.PriceDiag = recipeDtl.PriceDiag;
                    UspToothChargeRecipeDtl.UnitDiagID = recipeDtl.UnitDiagId;
                    UspToothChargeRecipeDtl.DiscDiag = recipeDtl.DiscDiag;
                    // The stored detail's Totality is the quantity, so it becomes the row's Amount
                    // and the row total is price times that quantity.
                    UspToothChargeRecipeDtl.Amount = recipeDtl.Totality;
                    //每一项的 处方明细价格=处方明细价格*数量
                    UspToothChargeRecipeDtl.Totality = recipeDtl.PriceDiag * recipeDtl.Totality;
                    UspToothChargeRecipeDtl.AmountDiscount = recipeDtl.Totality * recipeDtl.PriceDiag * (1 - recipeDtl.DiscDiag / (double)100);
                    UspToothChargeRecipeDtl.AmountPay = recipeDtl.Totality * recipeDtl.PriceDiag * (recipeDtl.DiscDiag / (double)100);
                    UspToothChargeRecipeDtl.RecipeId = recipeDtl.RecipeId;
                    // RecipeDtlId records that the row exists in the database, which is how
                    // ButtonDeleteClickExecute knows to delete the stored detail.
                    UspToothChargeRecipeDtl.RecipeDtlId = recipeDtl.ID;
                    UspToothChargeRecipeDtl.IsModify = true;
                    UspToothChargeRecipeDtl.Usage = recipeDtl.Memo;
                    UspToothChargeRecipeDtl.IsCharged = recipeDtl.IsCharged;
                    lstOuRecipeDtl.Add(UspToothChargeRecipeDtl);
                }
            }
            // Rows are ordered by detail ID across all recipes.
            LstOuRecipeDtl = lstOuRecipeDtl.OrderBy(t => t.ID).ToObservableCollection();
            // The snapshot is a deep copy so later edits to the grid rows do not change it.
            oldLopInfo = LstOuRecipeDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspToothChargeRecipeDtl>;
        }
        /// <summary>
        /// 计算总价
        /// </summary>
        public void CalculationAmount()
        {
            // Without rows or a patient the totals keep their last values.
            if (LstOuRecipeDtl == null || CurrentPatient == null)
            {
                return;
            }
            // The pre-discount total covers every row, charged ones included, while the discounted
            // total and the amount due count only uncharged rows.
            BeforeAmount = "￥" + LstOuRecipeDtl.Sum(t => t.Totality);//优惠前总价
            AfterAmount = "￥" + LstOuRecipeDtl.Where(m => m.IsCharged == false).Sum(t => t.AmountPay);//优惠后总价

            // 就诊诊所的欠费，同收费窗口带下去的欠费
            double totalArrearsAmount = AlneDor.Config.Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, CurrentPatient.RegDept)?.CurrentArrears ?? 0;
            if (totalArrearsAmount > 0)
            {
                // For example, uncharged AmountPay of 80 and arrears of 30 give NewActualAmount
                // 110, shown as "￥110", and ThePeice 110.
                NewActualAmount = LstOuRecipeDtl.Where(m => m.IsCharged == false).Sum(t => t.AmountPay) + totalArrearsAmount;
                ActualAmount = "￥" + NewActualAmount;
                ThePeice = NewActualAmount;
            }
            else
            {
                ActualAmount = "￥" + LstOuRecipeDtl.Where(m => m.IsCharged == false).Sum(t => t.AmountPay);
                ThePeice = LstOuRecipeDtl.Where(m => m.IsCharged == false).Sum(t => t.AmountPay);
            }

        }
        /// <summary>
        /// 当前病人欠费
        /// </summary>
        private double CurrentPatientInfoAmount()
        {
            if (CurrentPatient == null)
            {
                return 0;
            }

            //先把欠费金额设置为0
            CurrentPatient.AccountAmount = 0;
            // 就诊诊所的欠费，同收费窗口带下去的欠费
            double accountBalanceAmounts = AlneDor.Config.Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, CurrentPatient.RegDept)?.CurrentArrears ?? 0;
            if (accountBalanceAmounts > 0)
            {
                PatientArrearsAmount = "";
                PatientArrearsAmount += "￥" + accountBalanceAmounts;
                CurrentPatient.AccountAmount = accountBalanceAmounts;
            }
            else
            {
                PatientArrearsAmount = "￥" + 0;
            }
            return accountBalanceAmounts;
        }
        /// <summary>
        /// 加载收费项目
        /// </summary>
        private void LoadItem()
        {
            // Run by ChargeItemLoader on load, binding items of all fee types.
            BindingChargeItem("");
        }
        /// <summary>
        /// 加载患者处方信息
        /// </summary>
        private void LoadPatientRecipe()
        {
            // Run by PatientChargeLoader; it reads CurrentPatient at the time the asynchronous
            // call executes.
            GetPatientChargeInfo();
        }
        #endregion
    }
}
