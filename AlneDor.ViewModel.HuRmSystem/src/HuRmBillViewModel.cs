using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存单据界面基类：单据头、明细与左边物品树；翻页、新增、修改、保存、删除、审核
    /// 经本单据类型的单据业务（HuRmBill*）办理
    /// </summary>
    /// <typeparam name="Tmain">单据头</typeparam>
    /// <typeparam name="Tdetail">单据明细</typeparam>
    /// <typeparam name="TBillQuery">界面上的明细行</typeparam>
    public class HuRmBillViewModel<Tmain, Tdetail, TBillQuery> : HuRmViewModelBase, IHuRmBillHandler
        where Tmain : BaseModel, new()
        where Tdetail : BaseModel, new()
        where TBillQuery : BaseModel, new()
    {
        #region 字段

        /// <summary>
        /// 单据审核后通知（库存警报按此重新查询）
        /// </summary>
        private readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.HuRmSystem.HuRmBillViewModel<Tmain, Tdetail, TBillQuery>");

        private IHuRmBillOperatore<Tmain, Tdetail> _billOperatore;
        private HuRmBillTypeCodeEnum _huRmBillTypeCodeEnum;
        private Tmain _billMainInfo;
        private TBillQuery _billQueryInfo;
        private List<TBillQuery> _lstBillInfoQuery;
        private DataGridSummary _gridSummary = new DataGridSummary();
        private List<PropertyItemNode> _lstTreeItems;

        /// <summary>
        /// 一级分组
        /// </summary>
        protected List<BsGroup> _lstBsGroup;

        /// <summary>
        /// 入库类单据的物品树所列物品
        /// </summary>
        private List<BsItem> _lstBsItem;

        #endregion

        #region 属性

        /// <summary>
        /// 单据类型
        /// </summary>
        protected EnumHuRmBillTypeCode BillType { get; set; }

        /// <summary>
        /// 单据类型（新写法），同时定下单据业务用的单据类型
        /// </summary>
        protected HuRmBillTypeCodeEnum HuRmBillTypeCodeEnum
        {
            get { return _huRmBillTypeCodeEnum; }
            set
            {
                _huRmBillTypeCodeEnum = value;
                if (value == HuRmBillTypeCodeEnum.申请单)
                    BillType = EnumHuRmBillTypeCode.FQ;
                else if (value == HuRmBillTypeCodeEnum.BuyP)
                    BillType = EnumHuRmBillTypeCode.CGJH;
            }
        }

        /// <summary>
        /// 库存操作类型（审核时记入库存流水）
        /// </summary>
        protected EnumHuActType ActType { get; set; }

        /// <summary>
        /// 是否出库单（出库单按库存批次取物品）
        /// </summary>
        protected bool IsOutBill { get; set; }

        /// <summary>
        /// 是否保存后自动审核
        /// </summary>
        protected bool IsAutoAudit { get; set; }

        /// <summary>
        /// 当前单据ID，0为新单据
        /// </summary>
        protected int BillID { get; set; }

        /// <summary>
        /// 单据头
        /// </summary>
        public Tmain BillMainInfo
        {
            get { return _billMainInfo; }
            set { SetProperty(ref _billMainInfo, value); }
        }

        /// <summary>
        /// 正在录入的明细行
        /// </summary>
        public TBillQuery BillQueryInfo
        {
            get { return _billQueryInfo; }
            set { SetProperty(ref _billQueryInfo, value); }
        }

        /// <summary>
        /// 单据明细
        /// </summary>
        public List<TBillQuery> LstBillInfoQuery
        {
            get { return _lstBillInfoQuery; }
            set { SetProperty(ref _lstBillInfoQuery, value); }
        }

        /// <summary>
        /// 单据明细（同LstBillInfoQuery）
        /// </summary>
        public List<TBillQuery> TBillQueryList
        {
            get { return LstBillInfoQuery; }
            set { LstBillInfoQuery = value; }
        }

        /// <summary>
        /// 明细的临时列表
        /// </summary>
        protected List<TBillQuery> LstBillInfoQueryTemp { get; set; }

        /// <summary>
        /// 明细合计
        /// </summary>
        public DataGridSummary GridSummary
        {
            get { return _gridSummary; }
            set { SetProperty(ref _gridSummary, value); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public List<BsUnit> LstUnit { get; set; }

        /// <summary>
        /// 单位（同LstUnit）
        /// </summary>
        public List<BsUnit> BsUnitList
        {
            get { return LstUnit; }
            set { LstUnit = value; }
        }

        /// <summary>
        /// 当前库房各物品各批次的库存
        /// </summary>
        public List<uspHouseItemInfo> LstHouseItemStockInfo { get; set; }

        /// <summary>
        /// 物品树（一级分组、物品、批次）
        /// </summary>
        public List<PropertyItemNode> LstTreeItems
        {
            get { return _lstTreeItems; }
            set { SetProperty(ref _lstTreeItems, value); }
        }

        /// <summary>
        /// 本单据类型的单据业务
        /// </summary>
        protected IHuRmBillOperatore<Tmain, Tdetail> BillOperatore
        {
            get
            {
                if (_billOperatore == null)
                {
                    Type businessType = typeof(BaseHuRmBusiness<Tmain, Tdetail>);
                    Type type = businessType.Assembly.GetTypes().First(t => !t.IsAbstract && businessType.IsAssignableFrom(t));
                    _billOperatore = (IHuRmBillOperatore<Tmain, Tdetail>)Activator.CreateInstance(type);
                }
                return _billOperatore;
            }
        }

        /// <summary>
        /// 翻页时单据的归属：病人单据（QSType为1）按病人，其余按库房
        /// </summary>
        private KeyValuePair<int, int> TypeToId
        {
            get { return new KeyValuePair<int, int>(QSType, QSType == 1 ? PatId : HoueseID); }
        }

        #endregion

        #region 界面回调

        /// <summary>
        /// 物品控件聚焦
        /// </summary>
        public Action SetFocus { private get; set; }

        /// <summary>
        /// 新增时聚焦
        /// </summary>
        public Action AddSetFocus { private get; set; }

        /// <summary>
        /// 数量聚焦
        /// </summary>
        public Action SetDrugNumFocus { private get; set; }

        /// <summary>
        /// 返回上一界面
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        /// <summary>
        /// 刷新物品控件
        /// </summary>
        public Action BsitemControlRefresh { private get; set; }

        protected void SetFocusOn()
        {
            if (SetFocus != null)
                SetFocus();
        }

        protected void AddFocusOn()
        {
            if (AddSetFocus != null)
                AddSetFocus();
        }

        protected void SetDrugNumFocusOn()
        {
            if (SetDrugNumFocus != null)
                SetDrugNumFocus();
        }

        #endregion

        #region 命令

        /// <summary>
        /// 窗口加载
        /// </summary>
        public ICommand WindowLoadDataCommand { get; private set; }

        /// <summary>
        /// 查询单据列表
        /// </summary>
        public ICommand SearchBillListCommand { get; private set; }

        /// <summary>
        /// 单据列表选择
        /// </summary>
        public ICommand SelectionChangedQueryCommand { get; private set; }

        /// <summary>
        /// 删除明细行（参数为明细表格）
        /// </summary>
        public ICommand DelCommand { get; private set; }

        /// <summary>
        /// 双击物品树节点加入明细
        /// </summary>
        public ICommand TreeViewNodeDoubleClickCommand { get; private set; }

        /// <summary>
        /// 生产日期改变
        /// </summary>
        public ICommand ProduceDateTimeChangedCommand { get; private set; }

        protected override void InitCommand()
        {
            base.InitCommand();
            WindowLoadDataCommand = new ViewModelCommand(parameter => WindowLoadData());
            SearchBillListCommand = new ViewModelCommand(parameter => SearchBillListExecute());
            SelectionChangedQueryCommand = new ViewModelCommand(parameter => SelectionChangedQueryExecute(parameter));
            DelCommand = new ViewModelCommand(parameter => SelectDel(parameter));
            TreeViewNodeDoubleClickCommand = new ViewModelCommand(parameter => TreeViewNodeDoubleClick(parameter));
            ProduceDateTimeChangedCommand = new ViewModelCommand(parameter => ProduceDateTimeChanged(parameter));
            // 不在新增、修改状态时先提示，不做单据检查
            SaveCommand = new ViewModelCommand(parameter => { if (!RefusedOutsideEditing() && CheckValidate()) Save(); });
        }

        #endregion

        #region 窗口、物品控件与物品树

        /// <summary>
        /// 窗口加载：库房列表随药房更换，取一级分组并生成物品树
        /// </summary>
        protected virtual void WindowLoadData()
        {
            SelectIndex = 0;
            if (UserProfiles.LocationID != OldLocationId)
            {
                OldLocationId = UserProfiles.LocationID;
                LstBsHouse = GetBsHouse();
            }
            _lstBsGroup = DBClientService.GetList<BsGroup>("IsActive");
            BuildTreeView();
        }

        /// <summary>
        /// 初始化物品控件：选中物品即加入明细
        /// </summary>
        public void InitItemControl(BsItemControl ubsItem)
        {
            ubsItem.IsCode = true;
            ubsItem.LsRpType = _bsItemLsRpType;
            ubsItem.Name = "ubsItemID";
            ubsItem.SelectBsItemInfo = null;
            ubsItem.KeyDownUpEvent += (sender, e) =>
            {
                if (ubsItem.SelectBsItemInfo == null)
                    return;
                if (RefusedOutsideEditing())
                    return;
                SetBillQueryInfo(ubsItem);
            };
        }

        /// <summary>
        /// 生成物品树：出库单列当前库房有库存的物品及批次，其余列在用的物品
        /// </summary>
        protected void BuildTreeView()
        {
            if (_lstBsGroup == null)
                _lstBsGroup = DBClientService.GetList<BsGroup>("IsActive");
            if (IsOutBill)
                LstHouseItemStockInfo = HuRmBillQuery.GetHouseItemStockInfo(HoueseID);
            else
                _lstBsItem = HuRmCommon.GetItems(0, UserProfiles.LocationID).FindAll(t => t.IsActive);

            List<PropertyItemNode> lstItems = new List<PropertyItemNode>();
            foreach (BsGroup group in _lstBsGroup)
            {
                PropertyItemNode groupItem = new PropertyItemNode()
                {
                    ID = group.ID,
                    ParentId = ItemNodeParentId,
                    Name = group.Name,
                    SetFontWeight = FontWeights.Bold,
                    SetForeground = Colors.Blue
                };
                ForeachPropertyNode(groupItem, group.ID);
                if (groupItem.Children.Count != 0)
                    lstItems.Add(groupItem);
            }
            LstTreeItems = null;
            LstTreeItems = lstItems;
        }

        /// <summary>
        /// 给一级分组节点加物品节点：物品只有一个批次时物品节点即是该批次，多个批次时批次为其子节点
        /// </summary>
        protected void ForeachPropertyNode(PropertyItemNode groupItem, int groupId)
        {
            groupItem.Children = new List<PropertyItemNode>();
            if (!IsOutBill)
            {
                if (_lstBsItem == null)
                    return;
                foreach (BsItem item in _lstBsItem.Where(t => t.GroupMainId == groupId))
                {
                    groupItem.Children.Add(new PropertyItemNode() { ID = item.ID, Name = item.Name, Code = item.Code, Spec = item.Spec, ParentId = groupId.ToString(), Flag = true });
                }
                return;
            }
            if (LstHouseItemStockInfo == null)
                return;
            List<uspHouseItemInfo> groupStocks = LstHouseItemStockInfo.FindAll(t => t.GroupId == groupId && t.IsOnlyForSys);
            foreach (int itemId in groupStocks.Select(t => t.ItemId).Distinct())
            {
                List<uspHouseItemInfo> batches = groupStocks.Where(t => t.ItemId == itemId).OrderBy(t => t.Date).ToList();
                PropertyItemNode itemNode = new PropertyItemNode() { ID = itemId, Name = batches[0].ItemName, ParentId = groupId.ToString() };
                if (batches.Count == 1)
                {
                    SetBatchNode(itemNode, batches[0]);
                    itemNode.Flag = true;
                }
                else
                {
                    itemNode.Children = new List<PropertyItemNode>();
                    foreach (uspHouseItemInfo batch in batches)
                    {
                        PropertyItemNode batchNode = new PropertyItemNode()
                        {
                            ID = itemId,
                            ParentId = itemNode.Name,
                            Name = string.Format("{0};{1};{2}", batch.StockNum, batch.PNo, batch.Date.ToString("yyyy-MM-dd"))
                        };
                        SetBatchNode(batchNode, batch);
                        itemNode.Children.Add(batchNode);
                    }
                }
                groupItem.Children.Add(itemNode);
            }
        }

        private static void SetBatchNode(PropertyItemNode node, uspHouseItemInfo batch)
        {
            node.Code = batch.ItemCode;
            node.PNo = batch.PNo;
            node.LimitDate = batch.Date.Date;
            node.Num = batch.StockNum;
            node.InBatchId = batch.InBatchId;
            node.InBatchNo = batch.InBatchNo;
            node.RetailPrice = batch.RetailPrice;
            node.StockPrice = batch.StockPrice;
            node.Spec = batch.Spec;
            node.UnitId = batch.UnitId;
            node.UnitName = batch.UnitName;
            node.ManuName = batch.ManuName;
        }

        /// <summary>
        /// 双击物品树：只有物品或批次的叶节点加入明细
        /// </summary>
        private void TreeViewNodeDoubleClick(object parameter)
        {
            PropertyItemNode node = parameter as PropertyItemNode;
            if (node == null)
                return;
            if (RefusedOutsideEditing())
                return;
            if (node.ParentId == ItemNodeParentId || (node.Children != null && node.Children.Count > 0))
                return;
            LstBillInfoQueryAdd(node);
        }

        /// <summary>
        /// 物品树节点加入明细：默认按节点的物品加入
        /// </summary>
        protected virtual void LstBillInfoQueryAdd(PropertyItemNode info)
        {
            BsItem item = DBClientService.GetModelByID<BsItem>(info.ID);
            if (item != null)
                LstBillInfoQueryAdd(item);
        }

        /// <summary>
        /// 物品加入明细
        /// </summary>
        protected virtual void LstBillInfoQueryAdd(BsItem info)
        {
        }

        /// <summary>
        /// 物品控件选中的物品加入明细
        /// </summary>
        protected virtual void SetBillQueryInfo(BsItemControl sender)
        {
        }

        /// <summary>
        /// 生产日期改变
        /// </summary>
        protected virtual void ProduceDateTimeChanged(object parameter)
        {
        }

        #endregion

        #region 单据列表与明细

        /// <summary>
        /// 查询单据列表
        /// </summary>
        protected virtual void SearchBillListExecute()
        {
        }

        /// <summary>
        /// 单据列表选择：按单号装载单据，未选时装载最大单据
        /// </summary>
        public virtual void SelectionChangedQueryExecute(object parmeter)
        {
            if (parmeter is BillInfoBase)
            {
                BillID = BillOperatore.GetBillIDForBillNo((parmeter as BillInfoBase).BillId.Trim(), BillType);
                LoadBillInfo();
            }
            else if (parmeter == null)
            {
                LoadMaxBillInfo();
            }
        }

        /// <summary>
        /// 装载当前单据（BillID）：单据头与明细，没有单据时为新单据
        /// </summary>
        protected virtual void LoadBillInfo()
        {
            if (BillID == 0)
            {
                ClearBillInfo();
                SetControlStatus(ToolbarStatus.查看);
                return;
            }
            BillMainInfo = DBClientService.GetModelByID<Tmain>(BillID);
            SetControlStatus(ToolbarStatus.查看);
            LoadBillQueryInfo();
        }

        /// <summary>
        /// 装载单据明细
        /// </summary>
        protected virtual void LoadBillQueryInfo()
        {
        }

        /// <summary>
        /// 新单据
        /// </summary>
        protected virtual void InitialBillInfo()
        {
        }

        /// <summary>
        /// 明细合计
        /// </summary>
        public virtual void GetDataGridSummary()
        {
            DataGridSummary summary = new DataGridSummary();
            if (LstBillInfoQuery != null && LstBillInfoQuery.Count > 0)
            {
                summary.Rows = LstBillInfoQuery.Count;
                summary.StockTotal = LstBillInfoQuery.Sum(t => Convert.ToDouble(t.GetPropertyValue("TotalPrice")));
                summary.RetailTotal = LstBillInfoQuery.Sum(t => Convert.ToDouble(t.GetPropertyValue("TotalRetail")));
            }
            GridSummary = null;
            GridSummary = summary;
        }

        /// <summary>
        /// 删除明细表格中选中的行
        /// </summary>
        public virtual void SelectDel(object parameter)
        {
            DataGrid dataGrid = parameter as DataGrid;
            if (dataGrid != null && dataGrid.SelectedCells.Count != 0)
            {
                TBillQuery rowItem = dataGrid.SelectedCells[0].Item as TBillQuery;
                if (rowItem != null)
                {
                    LstBillInfoQuery.Remove(rowItem);
                    LstBillInfoQuery = LstBillInfoQuery.DeepClone() as List<TBillQuery>;
                    GetDataGridSummary();
                }
            }
        }

        /// <summary>
        /// 设置单据头的签收信息
        /// </summary>
        public virtual void SetBillMainInfo(bool FySign, bool IsSign, int DepotId)
        {
        }

        /// <summary>
        /// 验证单据的库房
        /// </summary>
        public virtual bool ValidationHouse(int HouseId)
        {
            return true;
        }

        /// <summary>
        /// 判断当前科室能否办理本单据
        /// </summary>
        public virtual bool GetBillMainInfoResult()
        {
            return true;
        }

        /// <summary>
        /// 界面明细转为单据明细
        /// </summary>
        private List<Tdetail> GetBillDetailList()
        {
            return Config.Service.EmitService.ConvertTo<TBillQuery, Tdetail>(LstBillInfoQuery);
        }

        #endregion

        #region IHuRmBillHandler

        /// <summary>
        /// 装载本库房最大单据，并按最近7天/一个月刷新单据列表（列表查询：1入库2出库3退货4采购计划5申领）
        /// </summary>
        public void LoadMaxBillInfo()
        {
            BillID = BillOperatore.GetMaxBillID(BillType, HoueseID);
            LoadBillInfo();
            int listType = BillType == EnumHuRmBillTypeCode.RK ? 1 : BillType == EnumHuRmBillTypeCode.CK ? 2 : BillType == EnumHuRmBillTypeCode.TH ? 3 : BillType == EnumHuRmBillTypeCode.CGJH ? 4 : BillType == EnumHuRmBillTypeCode.FQ ? 5 : 0;
            if (listType != 0)
                QueryBillInfo = HuRmBillQuery.SearchBillList(TypeToId, SelectIndex == 1 ? DateTime.Now.AddMonths(-1) : DateTime.Now.AddDays(-7), DateTime.Now, listType);
        }

        /// <summary>
        /// 装载上一张单据
        /// </summary>
        public void LoadPreviousBillInfo()
        {
            BillID = BillOperatore.GetPreviousBillID(BillType, TypeToId, BillID);
            LoadBillInfo();
        }

        /// <summary>
        /// 装载下一张单据
        /// </summary>
        public void LoadNextBillInfo()
        {
            BillID = BillOperatore.GetNextBillID(BillType, TypeToId, BillID);
            LoadBillInfo();
        }

        /// <summary>
        /// 清空为新单据
        /// </summary>
        public void ClearBillInfo()
        {
            BillID = 0;
            InitialBillInfo();
        }

        bool IHuRmBillHandler.BillIsAudit()
        {
            return BillIsAudit();
        }

        /// <summary>
        /// 当前单据是否已审核
        /// </summary>
        protected override bool BillIsAudit()
        {
            return BillID != 0 && HuRmBillHelper.IsAudit<Tmain>(BillID);
        }

        /// <summary>
        /// 保存新单据（单号由单据业务生成）
        /// </summary>
        public int SaveNewBill()
        {
            return BillOperatore.SaveBill(BillMainInfo, GetBillDetailList(), BillType, HoueseID);
        }

        /// <summary>
        /// 保存修改的单据
        /// </summary>
        public int SaveModifyBill()
        {
            return BillOperatore.ModifyBill(BillMainInfo, GetBillDetailList(), BillType);
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        public int DeleteBill()
        {
            LoadBillQueryInfo();
            return BillOperatore.RemoveBill(BillMainInfo, GetBillDetailList(), BillType);
        }

        /// <summary>
        /// 审核单据：出库单扣减库存，其余入库
        /// </summary>
        public int AuditBill()
        {
            LoadBillQueryInfo();
            return BillOperatore.HuAuthorizeBill(BillMainInfo, GetBillDetailList(), BillType, ActType, IsOutBill, string.Empty);
        }

        /// <summary>
        /// 打印单据
        /// </summary>
        public void PrintBill()
        {
            Print();
        }

        #endregion

        #region 工具栏

        /// <summary>
        /// 不在新增、修改状态时提示“请在新增或修改状态下进行此操作！”并返回 true（加物品、导入、保存前查）
        /// </summary>
        protected bool RefusedOutsideEditing()
        {
            if (FormStatus == ToolbarStatus.新增 || FormStatus == ToolbarStatus.修改)
                return false;
            FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
            return true;
        }

        /// <summary>
        /// 审核、取消审核（审核/维护）与删除（删除/作废）所查权限的界面（库存管理下，同物品入库、物品出库界面）；为空不查
        /// </summary>
        protected virtual string RightScreen { get { return null; } }

        private bool IsRefused(string function)
        {
            return RightScreen != null && !IsCanAccessThisModule("库存管理", RightScreen, function);
        }

        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            base.SetControlStatus(toolBarStatus);
            IsInModify = toolBarStatus == ToolbarStatus.新增 || toolBarStatus == ToolbarStatus.修改;
        }

        protected override void AddNew()
        {
            ClearBillInfo();
            AddFocusOn();
        }

        protected override bool CanModify()
        {
            if (BillMainInfo == null || BillID == 0)
            {
                FrmMessageRemind.Show("请选择要修改的单据！", "系统提示");
                return false;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核，不能修改！", "系统提示");
                return false;
            }
            return true;
        }

        protected override void Modify()
        {
            SetFocusOn();
        }

        protected override void Cancel()
        {
            LoadMaxBillInfo();
        }

        protected override void Previous()
        {
            LoadPreviousBillInfo();
        }

        protected override void Next()
        {
            LoadNextBillInfo();
        }

        protected override void End()
        {
            if (ReturnPrewWindow != null)
                ReturnPrewWindow();
        }

        /// <summary>
        /// 保存（校验已由保存命令先做）：新单据保存后装载（自动审核时随即审核），修改的单据保存后重新装载
        /// </summary>
        protected override bool Save()
        {
            if (RefusedOutsideEditing())
                return false;
            if (BillMainInfo == null)
            {
                FrmMessageRemind.Show("保存失败，请选择要保存的单据", "系统提示");
                return false;
            }
            if (LstBillInfoQuery == null || LstBillInfoQuery.Count == 0)
            {
                FrmMessageRemind.Show("单据明细不能为空!", "系统提示");
                SetFocusOn();
                return false;
            }
            int code = -1;
            if (FormStatus == ToolbarStatus.新增)
            {
                code = SaveNewBill();
                if (code == 1)
                {
                    LoadMaxBillInfo();
                    if (IsAutoAudit)
                        Audit();
                }
            }
            else if (FormStatus == ToolbarStatus.修改)
            {
                code = SaveModifyBill();
                if (code == 1)
                    LoadBillInfo();
            }
            if (code != 1)
                return false;
            FrmMessageRemind.Show("保存成功！", "系统提示");
            return true;
        }

        /// <summary>
        /// 删除：已审核的单据不能删除
        /// </summary>
        protected override void Delete()
        {
            if (IsRefused("删除/作废"))
                return;
            if (BillMainInfo == null || BillID == 0)
            {
                FrmMessageRemind.Show("删除失败，请选择要删除的单据", "系统提示");
                return;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核，不能删除！", "系统提示");
                return;
            }
            if (FrmMessageBox.ShowDialog("您确定要删除当前单据吗？", "系统提示") == false)
                return;
            int code = DeleteBill();
            if (code == 1)
                LoadMaxBillInfo();
            else if (code == -200)
                FrmMessageRemind.Show("删除失败！单据及其明细不能为空！", "系统提示");
        }

        /// <summary>
        /// 审核：成功后通知库存警报并刷新物品树与单据
        /// </summary>
        protected override bool Audit()
        {
            if (IsRefused("审核/维护"))
                return false;
            if (BillMainInfo == null || BillID == 0)
            {
                FrmMessageRemind.Show("审核失败，请选择审核单据", "系统提示");
                return false;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核！", "系统提示");
                return false;
            }
            int result = AuditBill();
            if (result == 1)
            {
                SelfEventAggregator.Publish(true);
                BuildTreeView();
                LoadBillInfo();
                FrmMessageRemind.Show("审核成功！", "系统提示");
                return true;
            }
            if (result == -1000)
                FrmMessageRemind.Show("审核失败，库存不足！", "系统提示");
            return false;
        }

        /// <summary>
        /// 取消审核：成功后刷新物品树与单据
        /// </summary>
        protected override bool CancelAudit()
        {
            if (IsRefused("审核/维护"))
                return false;
            if (BillMainInfo == null || !BillIsAudit())
            {
                FrmMessageRemind.Show("取消审核失败，请选择已审核的单据", "系统提示");
                return false;
            }
            LoadBillQueryInfo();
            int result = HuRmBillHelper.HuCancelAuthorizeBill(BillMainInfo, GetBillDetailList(), BillType, ActType, IsOutBill, string.Empty, UserProfiles.IsWzHouse);
            if (result == -1)
                FrmMessageRemind.Show("取消审核失败，该入库单已经产生了出库数据，请先清理出库！", "系统提示");
            else if (result == -1000)
                FrmMessageRemind.Show("取消审核失败，调入库房已经产生了出库数据，请先清理出库！", "系统提示");
            if (result != 1)
                return false;
            BuildTreeView();
            LoadBillInfo();
            FrmMessageRemind.Show("取消审核成功！", "系统提示");
            return true;
        }

        #endregion
    }
}
