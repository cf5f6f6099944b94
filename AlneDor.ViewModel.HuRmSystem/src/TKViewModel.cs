/*
 * Holds the state of the screen for a TK bill with the StoresBackout action, whose detail rows are
 * TKBillInfoQry items drawn from the chosen storeroom's stock. Picking an item builds the entry
 * row BillQueryInfo with its prices and first stock batch. Changing the quantity recomputes that
 * row's totals. Pressing Enter in the memo field validates the row, appends it to LstBillInfoQuery
 * and rebuilds the grid summary. The base class drives the overrides for base tables, new bills,
 * loading detail rows, save validation and printing, and focus moves go through actions the view
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Config;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using Microsoft.Reporting.WinForms;
using AlneDor.Config.Service;

namespace AlneDor.ViewModel.HuRmSystem
{
   public class TKViewModel : HuRmBillViewModel<RmApplback, RmApplbackDtl, TKBillInfoQry>
    {
        /// <summary>
        /// Retail amount of the entry row only: DrugNum_Changed sets it and Memo_KeyDown resets it
        /// to 0 once the row is added.
        /// </summary>
        private double _totalRetail = 0;
        /// <summary>
        /// 零售金额合计
        /// </summary>
        public double TotalRetail
        {
            set { SetProperty(ref _totalRetail, value); }
            get { return _totalRetail; }
        }
        /// <summary>
        /// Same as TotalRetail, but computed from the stock price.
        /// </summary>
        private double _totalPrice = 0;
        /// <summary>
        /// 进价金额合计
        /// </summary>
        public double TotalPrice
        {
            set { SetProperty(ref _totalPrice, value); }
            get { return _totalPrice; }
        }

        public ICommand DrugNumChangedEventCommand { get; private set; }

        public ICommand HouseChangedCommand { get; private set; }

        public ICommand ItemSelectEventCommand { get; private set; }

        private RelayCommand<EventInformation<RoutedEventArgs>> _DataGridKeyDownEventCommand;
        public RelayCommand<EventInformation<RoutedEventArgs>> DataGridKeyDownEventCommand 
        { 
            get {return _DataGridKeyDownEventCommand;}
            private set {_DataGridKeyDownEventCommand = value;}
        }

        private RelayCommand<EventInformation<RoutedEventArgs>> _MemoKeyDownCommand;
        public RelayCommand<EventInformation<RoutedEventArgs>> MemoKeyDownCommand
        {
            get { return _MemoKeyDownCommand; }
            private set { _MemoKeyDownCommand = value; }
        }

        /// <summary>
        /// 出库状态GridSummary
        /// </summary>
        public DataGridSummary OutGridSummary { get { return _dataGridSummary; } set { SetProperty(ref _dataGridSummary, value); } }
        DataGridSummary _dataGridSummary = new DataGridSummary();

        /// <summary>
        /// Fixes the bill as type TK with the StoresBackout action and not an outbound bill. The
        /// auto-audit flag is read once, here.
        /// </summary>
        public TKViewModel()
            : base()
        {
            BillType = EnumHuRmBillTypeCode.TK;
            ActType = EnumHuActType.StoresBackout;
            IsOutBill = false;
            IsAutoAudit = GetIsAutoAudit();
        }

        /// <summary>
        /// 页面绑定基础数据
        /// </summary>
        #region 页面绑定基础数据
        protected override void SetBaseTable()
        {
            // With no storeroom it warns and returns before HoueseID and LstBsLocation are set, so
            // both keep their earlier values.
            LstBsUser = GetAllBsUser();
            LstBsHouse = GetBsHouse();
            if (LstBsHouse.Count == 0)
            {
                FrmMessageRemind.Show("未获取到仓库！\r\n请确认数据库有仓库信息！", "系统提示");
                return;
            }
            // The first storeroom becomes the default; FirstOrDefault cannot return null here
            // because the count was checked just above.
            HoueseID = LstBsHouse.FirstOrDefault().ID;
            LstBsLocation = GetBsLocation();
        }
        #endregion

        /// <summary>
        /// 窗体加载时方法
        /// </summary>
        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            LoadMaxBillInfo();
        }

        protected override void InitCommand()
        {
            // The base commands are created first. This adds handlers for Enter in the memo field,
            // for quantity changes and for storeroom changes.
            base.InitCommand();

            MemoKeyDownCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(
              eventInfo =>
              {
                  Memo_KeyDown(eventInfo);
              });

            DrugNumChangedEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(
              eventInfo =>
              {
                  DrugNum_Changed(eventInfo);
              });

            //仓库值改变
            HouseChangedCommand = new ViewModelCommand(
                (parameter) =>
                {
                    House_Changed();
                });
        }

        private void DrugNum_Changed(EventInformation<RoutedEventArgs> eventInfo)
        {
            // For example, 3 units at retail 2.5 and stock 2 give TotalRetail 7.5 and TotalPrice
            // 6, which are also mirrored to the view model's totals. With no entry row nothing
            // changes.
            if (BillQueryInfo != null)
            {
                BillQueryInfo.TotalRetail = BillQueryInfo.DrugNum * BillQueryInfo.RetailPrice;
                BillQueryInfo.TotalPrice = BillQueryInfo.DrugNum * BillQueryInfo.StockPrice;
                TotalPrice = BillQueryInfo.TotalPrice;
                TotalRetail = BillQueryInfo.TotalRetail;
            }
        }

        /// <summary>
        /// 仓库改变
        /// </summary>
        private void House_Changed()
        {
            // While a bill is being added or modified only the storeroom ID follows the selection;
            // reloading would overwrite the bill being edited.
            if (IsInModify)
            {
                HoueseID = BillMainInfo.HouseId;
                return;
            }
            // Outside editing, the ID is taken from the bill and LoadMaxBillInfo then runs with
            // the new storeroom.
            HoueseID = BillMainInfo.HouseId;
            LoadMaxBillInfo();
        }

        /// <summary>
        /// Check新增明细内容验证
        /// </summary>
        /// <returns></returns>
        private bool CheckBillDetailValidate()
        {
            // Checks only the entry row before it is added. A missing row fails after moving
            // focus, and an ItemId of 0 means no item. The quantity must be above 0 and below
            // 100000000; the whole-number check is left to CheckValidate at save.
            if (BillQueryInfo == null)
            {
                AddFocusOn();
                return false;
            }
            if (BillQueryInfo.ItemId == 0)
            {
                FrmMessageRemind.Show("请选择一种物品！", "系统提示");
                SetFocusOn();
                return false;
            }
            if (BillQueryInfo.DrugNum >= 100000000)
            {
                FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                SetDrugNumFocusOn();
                return false;
            }
            if (BillQueryInfo.DrugNum <= 0)
            {
                FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                SetDrugNumFocusOn();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 汇总行
        /// </summary>
        private void GetDataGridSummary()
        {
            // Null or empty lists give all zeros. Otherwise, rows with TotalPrice 10 and 5 give
            // Rows 2 and StockTotal 15, and RetailTotal sums TotalRetail the same way.
            DataGridSummary tempSummary = new DataGridSummary();

            if (LstBillInfoQuery == null || LstBillInfoQuery.Count == 0)
            {
                tempSummary.RetailTotal = 0;
                tempSummary.StockTotal = 0;
                tempSummary.Rows = 0;
            }
            else
            {

                tempSummary.Rows = LstBillInfoQuery.Count();
                tempSummary.StockTotal = LstBillInfoQuery.Sum(m => m.TotalPrice);
                tempSummary.RetailTotal = LstBillInfoQuery.Sum(m => m.TotalRetail);
            }
            // GridSummary is cleared first, so the assignment always goes from null to the new
            // object.
            this.GridSummary = null;
            this.GridSummary = tempSummary;
        }

        /// <summary>
        ///  备注按键事件
        /// </summary>
        private void Memo_KeyDown(EventInformation<RoutedEventArgs> eventInfo)
        {           
            var presskey = eventInfo.EventArgs as System.Windows.Input.KeyEventArgs;

            // In view mode (查看) every key is ignored; otherwise only Return acts.
            if (this.FormStatus == ToolbarStatus.查看) return;
            // 增加明细数据验证（不能为空、零）
            else if (presskey.Key == System.Windows.Input.Key.Return)
            {
                if (!CheckBillDetailValidate())
                {
                    return;
                }
                //生成明细   
                LstBillInfoQueryTemp = LstBillInfoQuery;
                // LstBillInfoQueryTemp refers to the same list, so the row is appended in place.
                // Setting the property to null before assigning the list back makes the final
                // assignment a change from null rather than the same reference.
                LstBillInfoQueryTemp.Add(BillQueryInfo);                
                LstBillInfoQuery = null;
                LstBillInfoQuery = LstBillInfoQueryTemp;                   
                // The entry row is cleared, the summary is rebuilt from the whole list and the row
                // totals are reset to 0 for the next item.
                BillQueryInfo = null;
                GetDataGridSummary();
                TotalRetail = 0;
                TotalPrice = 0;
            }
        }

        /// <summary>
        /// 读取HuRmBillDetailQuery
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            // Replaces the detail rows with those stored for BillID, then rebuilds the summary and
            // moves focus to item entry.
            LstBillInfoQuery = HuRmBillQuery.GetTKBillInfoQry(BillID);
            GetDataGridSummary();
            SetFocusOn();
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        protected override void Print()
        {
            base.Print();
            // Always previews; PrintTK returns at once when BillID is 0.
            PrintTK(BillID, true);
        }

        /// <summary>
        /// 保存时验证
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // A storeroom and a department must be chosen first. Every detail row is then checked
            // in turn, and the first failure shows its message and stops the save.
            if (BillMainInfo.HouseId == 0)
            {
                FrmMessageRemind.Show("请选择仓库！", "系统提示");
                SetHouseFocusOn();
                return false;
            }
            if (BillMainInfo.RoomId == 0)
            {
                FrmMessageRemind.Show("请选择部门！", "系统提示");
                AddFocusOn();
                return false;
            }
            foreach (TKBillInfoQry m in LstBillInfoQuery)
            {
                // A row counts as missing its item only when it has no positive ItemId and also no
                // item code.
                if (m.ItemId <= 0 && String.IsNullOrWhiteSpace(m.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                if (m.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                // Whole numbers are checked through the text form: 2.5 gives "2.5" and is
                // rejected, while 3 gives "3" and passes.
                if (m.DrugNum.ToString().Contains("."))
                {
                    FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                if (m.DrugNum >= 100000000)
                {
                    FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设置当前物品
        /// </summary>
        /// <param name="sender"></param>
        protected override void SetBillQueryInfo(BsItemControl sender)
        {
            //根据selectInfo物品ID 、houseID 查询库存
            List<HuOUTStoresInfoQry> hsqList = HuRmBillQuery.GetHuOUTStoresInfoQry(HoueseID, sender.SelectBsItemInfo.ID);
            // Stock is looked up for the current storeroom and the chosen item. With no records it
            // stops with a message and leaves BillQueryInfo as it was.
            if (hsqList.Count == 0)
            {
                FrmMessageRemind.Show("未找到该物品的库存！", "系统提示");
                SetFocusOn();
                return;
            }
            // An item already among the detail rows is refused, so adding through here keeps each
            // ItemId at most once in the list.
            List<TKBillInfoQry> check = LstBillInfoQuery.Where(m => m.ItemId == sender.SelectBsItemInfo.ID).ToList();
            if (check.Count > 0)
            {
                FrmMessageRemind.Show("不能添加相同的物品！", "系统提示");
                SetFocusOn();
                return;
            }
            // The new entry row copies the item's name, code, spec, diagnosis unit and both
            // prices. Its batch is the first stock record found for the storeroom.
            TKBillInfoQry tempBillInfoQry = new TKBillInfoQry();
            tempBillInfoQry.ItemName = sender.SelectBsItemInfo.Name;
            tempBillInfoQry.ItemCode = sender.SelectBsItemInfo.Code;
            tempBillInfoQry.Spec = sender.SelectBsItemInfo.Spec;
            tempBillInfoQry.ItemId = sender.SelectBsItemInfo.ID;
            tempBillInfoQry.UnitId = sender.SelectBsItemInfo.UnitDiagId;
            tempBillInfoQry.UnitName = sender.SelectBsItemInfo.UnitDiagName; //诊疗的计量单位
            tempBillInfoQry.StockPrice = sender.SelectBsItemInfo.StockPriceKc;
            tempBillInfoQry.RetailPrice = sender.SelectBsItemInfo.RetailPriceKc;
            tempBillInfoQry.InBatchId = hsqList.FirstOrDefault().ID;
            BillQueryInfo = tempBillInfoQry;
        }


        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="Billid"></param>
        /// <param name="isPreView">预览/打印</param>
        public static void PrintTK(int Billid, bool isPreView)
        {
            // Static, so it can be called without a view model. The report "HuAppBack" gets the
            // bill's rows plus ClinicName from UserProfiles.LocationName, and isPreView chooses
            // between a preview and direct printing.
            if (Billid == 0) return;

            List<ReportParameter> parameters = new List<ReportParameter>();//记录参数集合
            parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            List<RptTKBillInfoQry> rptTKBillInfoQry = HuRmBillQuery.GetRptTKBillInfo(Billid);

            if (isPreView)
            {
                AlneDor.Reports.ReportHelper.PrintPreview("HuAppBack", rptTKBillInfoQry, parameters);
            }
            else
            {
                AlneDor.Reports.ReportHelper.Print("HuAppBack", rptTKBillInfoQry, parameters);
            }
        }


        /// <summary>
        /// 初始化单据信息
        /// </summary>
        protected override void InitialBillInfo()
        {
            // Starts a bill stamped with the server time, current user and selected storeroom,
            // with an empty detail list and a blank entry row, then zeroes the summary.
            RmApplback temp = new RmApplback();
            temp.OperTime = ServerTime;
            temp.OperId = UserID;
            temp.HouseId = HoueseID;
            BillMainInfo = temp;
            LstBillInfoQuery = new List<TKBillInfoQry>();
            BillQueryInfo = new TKBillInfoQry();
            GetDataGridSummary();
        }

        /// <summary>
        /// 焦点设定到仓库输入框
        /// </summary>
        private Action _SetHouseFocus;
        /// <summary>
        /// The view assigns the action; the getter is private, so only this class can invoke it.
        /// </summary>
        public Action SetHouseFocus
        {
            private get { return _SetHouseFocus; }
            set { _SetHouseFocus = value; }
        }
        /// <summary>
        /// 焦点设定到仓库输入框
        /// </summary>
        private void SetHouseFocusOn()
        {
            // Does nothing when the view has not assigned the action.
            if (SetHouseFocus != null)
            {
                SetHouseFocus();
            }
        }

    }
}
