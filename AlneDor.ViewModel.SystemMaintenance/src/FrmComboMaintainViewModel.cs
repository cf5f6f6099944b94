/*
 * Backs a screen for maintaining combination packages: a tree of saved packages, the billable
 * items of a chosen fee category, and a grid of the current package's detail rows. Loading reads
 * active fee categories from the local cache, selects the first (which fetches its items), builds
 * the tree and starts a blank package. Adding, removing and editing rows call Collect, which sums
 * the row amounts into Amount. Choosing a level-2 tree node loads a stored package and sets
 * IsModify, so a later category switch keeps its rows. Saving validates, then deletes an emptied
 * stored package or writes the package with its rows and reloads the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Config.Service;
using MessageBox = AlneDor.Toolkit.MessageBox;
using SystemMaintenanceService = AlneDor.Config.Service.SystemMaintenance;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 组合套餐维护
    /// </summary>
    public class FrmComboMaintainViewModel : ViewModelBase
    {
        #region 常量声明

        /// <summary>
        /// 套餐编码
        /// </summary>
        private const string _code = "3";
        
        /// <summary>
        /// 六位编码
        /// </summary>
        private const int _codeLength = 6;
        #endregion
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmComboMaintainViewModel()
        {
            // Only the commands are built here; no data is fetched until the loaded command runs.
            Init();
        }

        #region 成员-命令

        /// <summary>
        /// 组合套餐维护界面加载搜索命令
        /// </summary>
        public ICommand UcComboMaintainLoadedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取收费项目数据定位格,鼠标双击命令
        /// </summary>
        public ICommand DgComboMaintainMouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// 组合套餐数据格编辑完成命令
        /// </summary>
        public ICommand DrgZhUserCellEditEndingCommand { get; private set; }

        /// <summary>
        /// 处方模板选中后的搜索命令
        /// </summary>
        public ICommand TvwXdRpDtlSelectedItemChangedCommand { get; private set; }

        /// <summary>
        /// 保存医嘱模板命令
        /// </summary>
        public ICommand BtnSaveClickCommand { get; private set; }

        /// <summary>
        /// 删除处方明细模板命令
        /// </summary>
        public ICommand BtnDetailClickCommand { get; private set; }

        /// <summary>
        /// 删除套餐明细模板命令
        /// </summary>
        public ICommand BtnDeleteXdRpDtlItemClickCommand { get; private set; }

        /// <summary>
        /// 全部删除
        /// </summary>
        public ICommand BtnDeleteAllXdRpDtlItemClickCommand { get; private set; }

        /// <summary>
        /// 模板树列表搜索命令
        /// </summary>
        public ICommand TreeSearchCommand { get; private set; }

        /// <summary>
        /// 医嘱模板收费项目列表搜索命令
        /// </summary>
        public ICommand ItemSearchCommand { get; private set; }


        /// <summary>
        /// 新建命令
        /// </summary>
        public ICommand BtnAddClickCommand
        {
            get;
            private set;
        }


        /// <summary>
        /// 收费项目列表搜索命令
        /// </summary>
        public ICommand SearchBsItemsCommand { get; private set; }
        /// <summary>
        /// 初始化命令
        /// </summary>
        private void Init()
        {
            // Each command forwards to one Execute method; commands whose method takes a parameter
            // pass the raw command parameter on unchecked, and the method tests its type itself.
            UcComboMaintainLoadedCommand = new ViewModelCommand(parameter => UcComboMaintainLoadedExecute());
            DgComboMaintainMouseDoubleClickCommand = new ViewModelCommand(parameter => DgComboMaintainMouseDoubleClickExecute(parameter));
            

            // The cell-edit command expects an EventInformation<EventArgs> whose Sender is the
            // DataGrid being edited.
            DrgZhUserCellEditEndingCommand = new ViewModelCommand(parameter => DrgZhUserCellEditEndingExecute(parameter));

            TvwXdRpDtlSelectedItemChangedCommand = new ViewModelCommand(parameter => TvwXdRpDtlSelectedItemChangedExecute(parameter));
            BtnSaveClickCommand = new ViewModelCommand(parameter => BtnSaveClickExecute());
            BtnDetailClickCommand = new ViewModelCommand(parameter => BtnDetailClickExecute(parameter));
            // Cancel reads CurrentBsXdRp.ID, so it relies on a current package, which the loaded
            // command creates through AddNewXdRp.
            CancelCommand = new ViewModelCommand(parameter => Cancel());
            BtnDeleteXdRpDtlItemClickCommand = new ViewModelCommand(parameter => BtnDeleteXdRpDtlItemClickExecute(parameter));
            BtnDeleteAllXdRpDtlItemClickCommand = new ViewModelCommand(parameter => BtnDeleteAllXdRpDtlItemClickExecute());
            // The new command gets the clicked tree node as its parameter, so a level-1 node can
            // switch the fee category before the blank package is made.
            BtnAddClickCommand = new ViewModelCommand((param) =>
            {
                BtnAddClickExecute(param);
            });
            // The search command gets the search text; a null parameter restores the full item
            // list.
            SearchBsItemsCommand = new ViewModelCommand(parameter => SearchBsItemsExecute(parameter));

        }

        #endregion

        #region 成员-属性
        /// <summary>
        /// 收费项目(大类)集合
        /// </summary>
        private List<BsItem> _bsItemList = new List<BsItem>();
        /// <summary>
        /// 收费项目(大类)集合
        /// </summary>
        public List<BsItem> BsItemList
        {
            get
            {
                return _bsItemList;
            }
            set
            {
                // This is the list the item grid shows; SearchBsItemsExecute replaces it with
                // filtered copies while _allBsItemList keeps the full set.
                SetProperty(ref _bsItemList, value);
            }
        }

        /// <summary>
        /// 当前套餐
        /// </summary>
        private BsXdRp _currentBsXdRp;
        /// <summary>
        /// 当前套餐
        /// </summary>
        public BsXdRp CurrentBsXdRp
        {
            get
            {
                return _currentBsXdRp;
            }
            set
            {
                // AddNewXdRp and SelectItem replace the whole object; GetCurrentBsXdRp writes
                // derived fields into it just before a save.
                SetProperty(ref _currentBsXdRp, value);
            }
        }

        /// <summary>
        /// 费用
        /// </summary>
        private double _amount = 0;
        /// <summary>
        /// 费用
        /// </summary>
        public double Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                // Written only by Collect, and copied into the package as its Amount by
                // GetCurrentBsXdRp.
                SetProperty(ref _amount, value);
            }
        }

        /// <summary>
        /// 医疗类别集合
        /// </summary>
        private List<BsMzFeety> _bsMzFeetyList;
        /// <summary>
        /// 医疗类别集合
        /// </summary>
        public List<BsMzFeety> BsMzFeetyList
        {
            get 
            {
                return _bsMzFeetyList;
            }
            set
            {
                // Filled at load from the local cache with active categories, leaving out the
                // category whose trimmed Code equals _code.
                SetProperty(ref _bsMzFeetyList, value);
            }
        }

        /// <summary>
        /// 当前医疗类别集合 
        /// </summary>
        private int _currentMzFeety = 0;
        /// <summary>
        /// 当前医疗类别集合 
        /// </summary>
        public int CurrentMzFeety
        {
            get 
            {
                return _currentMzFeety;
            }
            set 
            {
                // GetBsItems runs on every assignment of a positive ID, even when the value is
                // unchanged; zero or a negative ID only stores the value and leaves the item list
                // as it was.
                SetProperty(ref _currentMzFeety, value);
                if (value > 0)
                {
                    GetBsItems(value);
                }
            }
        }

        /// <summary>
        /// 选中的打开类型
        /// </summary>
        private int _selectedOpenType = 2;

        /// <summary>
        /// 选中的打开类型
        /// </summary>
        public int SelectedOpenType
        {
            get
            {
                return _selectedOpenType;
            }
            set
            {
                // Every assignment rebuilds the template tree for the new type, always with
                // treeNodeId 0.
                SetProperty(ref _selectedOpenType, value);
                SetTreeView();
            }
        }

        /// <summary>
        /// 当前打开类型
        /// </summary>
        private int _currentOpenType = 2;

        /// <summary>
        /// 当前打开类型
        /// </summary>
        public int CurrentOpenType
        {
            get
            {
                return _currentOpenType;
            }
            set
            {
                // Unlike SelectedOpenType, which only filters the tree, this is the type of the
                // package being edited; it is saved as LsOpenType and drives the doctor box.
                SetProperty(ref _currentOpenType, value);
                CurrentOpenTypeSelectChange(value);
            }
        }

        private void CurrentOpenTypeSelectChange(int value)
        {
            // Value 1 is the same value for which JudgeBsXdRp requires a doctor (UserID > 0);
            // every other value hides the box.
            if (value == 1)
            {
                IsUserShow = Visibility.Visible;
            }
            else
            {
                IsUserShow = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 个人套餐添加医生框是否显示
        /// </summary>
        private Visibility _isUserShow = Visibility.Collapsed;

        /// <summary>
        /// 个人套餐添加医生框是否显示
        /// </summary>
        public Visibility IsUserShow
        {
            get
            {
                return _isUserShow;
            }
            set
            {
                SetProperty(ref _isUserShow, value);
            }
        }
        /// <summary>
        /// 当前医嘱模板Dtl集合
        /// </summary>
        private List<TreeNodeTempate> _currentTreeNodeTempateList = new List<TreeNodeTempate>();

        /// <summary>
        /// 当前医嘱模板Dtl集合
        /// </summary>
        public List<TreeNodeTempate> CurrentTreeNodeTempateList
        {
            get
            {
                return _currentTreeNodeTempateList;
            }
            set
            {
                // SetTreeView empties this list in place before a fetch and then replaces it on
                // the UI thread with the fetched nodes.
                SetProperty(ref _currentTreeNodeTempateList, value);
            }
        }


        /// <summary>
        /// 医嘱模板树是否加载
        /// </summary>
        private bool _isTreeNodeLoaded = false;

        /// <summary>
        /// 医嘱模板树是否加载
        /// </summary>
        public bool IsTreeNodeLoaded
        {
            get
            {
                return _isTreeNodeLoaded;
            }
            set
            {
                // False from the start of SetTreeView until the fetched nodes are assigned on the
                // UI thread; if the service call throws, it stays false.
                SetProperty(ref _isTreeNodeLoaded, value);
            }
        }


        /// <summary>
        /// 医嘱模板收费项目列表
        /// </summary>
        private List<BsItem> _allBsItemList = new List<BsItem>();

        /// <summary>
        /// 医嘱模板明细项目集合
        /// </summary>
        private ObservableCollection<OuRecipeDtl> _OuRecipeDtlObservableCollection = new ObservableCollection<OuRecipeDtl>();

        /// <summary>
        /// 医嘱模板明细项目集合
        /// </summary>
        public ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection
        {
            get
            {
                return _OuRecipeDtlObservableCollection;
            }
            set
            {
                // GetBsItems and SelectItem replace the whole collection, the delete and load
                // paths clear it in place, and Collect sums its Amount values.
                SetProperty(ref _OuRecipeDtlObservableCollection, value);
            }
        }
           
        /// <summary>
        /// 是否修改模板标志位
        /// </summary>
        private bool _isModify = false;

        /// <summary>
        /// 是否修改模板标志位
        /// </summary>
        public bool IsModify
        {
            get
            {
                return _isModify;
            }
            set
            {
                // False for a blank package from AddNewXdRp, true after SelectItem or a successful
                // save; GetBsItems reads it to decide whether to discard the rows.
                SetProperty(ref _isModify, value);
            }
        }
        


        #endregion

        /// <summary>
        /// 界面加载搜索命令
        /// </summary>
        private void UcComboMaintainLoadedExecute()
        {
            // The whole load runs on a background task; any exception from the cache, the services
            // or the property setters is shown through FrmShowError.
            Task task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        //医疗类
                        BsMzFeetyList = UtilsLocCache.GetCache<BsMzFeety>(t => t.IsActive && t.Code.Trim() != _code, true);
                        //医疗类
                        if (BsMzFeetyList.Count > 0)
                        {
                            // Setting the first category's ID triggers GetBsItems through the
                            // setter; with an empty category list no item fetch starts here.
                            CurrentMzFeety = BsMzFeetyList.FirstOrDefault().ID;
                        }
                        // The tree is built for the current SelectedOpenType, which starts at 2.
                        SetTreeView();
                        // The blank package is made last; both delete paths rerun this whole
                        // method, so after a deletion the screen comes back with a fresh package.
                        AddNewXdRp();
                    }
                    catch(Exception ex)
                    {
                        FrmShowError.Show(ex);
                    }
                });
        }
        /// <summary>
        /// 类型选择改变事件
        /// </summary>
        private void SetTreeView(int treeNodeId = 0)
        {
            // The flag and node list are reset before the fetch, so the tree shows nothing from
            // the previous type while the service call runs.
            IsTreeNodeLoaded = false;
            CurrentTreeNodeTempateList.Clear();
            DispatcherHelper.Initialize();
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // The service builds the nodes from the open type, the current user and
                    // treeNodeId; every call in this class passes the default 0.
                    var templateList = SystemMaintenanceService.SetTreeViewNode(SelectedOpenType, UserProfiles.UserID,treeNodeId);
                    // The node list is passed as an argument to the UI-thread callback, and only
                    // there are the list and the loaded flag set.
                    DispatcherHelper.CheckBeginInvokeOnUI((List<TreeNodeTempate> NodeLv1List) =>
                    {
                        CurrentTreeNodeTempateList = NodeLv1List;
                        IsTreeNodeLoaded = true;
                    }, templateList);
                }
                catch(Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 获取收费项目(大类)集合
        /// </summary>
        /// <param name="bsMzFeetyId">BsMzFeety</param>
        private void GetBsItems(int bsMzFeetyId)
        {
            // Switching category wipes the unsaved detail rows of a new package, but keeps the
            // rows of a package loaded from the tree or just saved (IsModify true).
            if (OuRecipeDtlObservableCollection.Count > 0 && !IsModify)
            {
                OuRecipeDtlObservableCollection = new ObservableCollection<OuRecipeDtl>();
            }
            // The shown list is emptied in place; both it and _allBsItemList are replaced when the
            // fetch returns.
            BsItemList.Clear();
            DispatcherHelper.Initialize();
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // The items depend on both the category and the current user's location.
                    List<BsItem> bsItemList = OuCharge.GetTreatmentItems(bsMzFeetyId, UserProfiles.LocationID);
                    DispatcherHelper.CheckBeginInvokeOnUI((List<BsItem> bsItemListInfo) =>
                    {
                        // Both fields refer to the same list object; searches build new lists with
                        // FindAll, so this one stays the unfiltered source.
                        _allBsItemList = bsItemListInfo;
                        BsItemList = bsItemListInfo;
                    }, bsItemList);
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 封装医嘱模板Dtl对象
        /// </summary>
        /// <param name="bsItem">收费项目对象</param>
        /// <returns>医嘱模板Dtl对象</returns>
        private OuRecipeDtl SetOuRecipeDtl(BsItem bsItem)
        {
            // A new row starts with quantity 1, so its Amount equals the item price: an item
            // priced 12.5 gives Totality 1 and Amount 12.5. No discount fields are set here.
            OuRecipeDtl OuRecipeDtl = new OuRecipeDtl();
            OuRecipeDtl.ItemName = bsItem.Name;
            OuRecipeDtl.ItemID = bsItem.ID;
            OuRecipeDtl.PriceDiag = bsItem.PriceDiag;
            OuRecipeDtl.UnitDiag = bsItem.UnitDiag;
            OuRecipeDtl.UnitDiagId = bsItem.UnitDiagId;
            OuRecipeDtl.Totality = 1;
            OuRecipeDtl.Amount = OuRecipeDtl.Totality * bsItem.PriceDiag;
            OuRecipeDtl.Memo = bsItem.Memo;
            return OuRecipeDtl;
        }

        /// <summary>
        /// 封装模板Dtl对象
        /// </summary>
        /// <param name="OuRecipeDtl">处方Dtl对象</param>
        /// <returns>模板Dtl对象</returns>
        private BsXdRpDtl SetBsXdRpDtl(OuRecipeDtl OuRecipeDtl)
        {
            // Maps a grid row to a stored detail record: ID from RecipeDtlId, both GroupNum and
            // XdRpId from RecipeId, both UnitId and UnitTakeId from UnitDiagId, and Dosage from
            // Totality. ModiOperId gets the current user only for rows with RecipeDtlId > 0 and is
            // 0 otherwise; a blank Memo becomes an empty string, and IsModify is true on every
            // record.
            BsXdRpDtl BsXdRpDtl = new BsXdRpDtl()
            {
                ID = OuRecipeDtl.RecipeDtlId,
                GroupNum = OuRecipeDtl.RecipeId,
                XdRpId = OuRecipeDtl.RecipeId,
                ItemId = OuRecipeDtl.ItemID,
                Dosage = OuRecipeDtl.Totality,
                UnitId = OuRecipeDtl.UnitDiagId,
                UnitTakeId = OuRecipeDtl.UnitDiagId,
                Memo = string.IsNullOrWhiteSpace(OuRecipeDtl.Memo) ? string.Empty : OuRecipeDtl.Memo,
                ModiOperId = OuRecipeDtl.RecipeDtlId > 0 ? UserProfiles.UserID : 0,
                IsModify = true
            };
            return BsXdRpDtl;
        }

        /// <summary>
        /// 新建按钮命令执行方法
        /// </summary>
        private void BtnAddClickExecute(object param)
        {
            // Without edit rights for this module a message is shown and the method returns before
            // any state changes.
            bool result = ViewModelBase.IsCanAccessThisModule("系统维护", "组合套餐维护", "编辑");
            if (result == false)
            {
                MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // A level-1 node's ID is used as the fee category, so the item list switches before
            // the blank package is made; any other parameter, including null or a level-2 node,
            // just starts a blank package.
            if (param is TreeNodeTempate)
            {
                var t = param as TreeNodeTempate;
                if (t.NodeLv == 1)
                {
                    CurrentMzFeety = t.ID;
                }
            }
            AddNewXdRp();
        }

        /// <summary>
        /// 新建处方
        /// </summary>
        private void AddNewXdRp()
        {
            // Only the row clear is posted to the UI thread; the assignments below run on the
            // calling thread, which is a background task when called from the load.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (OuRecipeDtlObservableCollection.Count > 0)
                {
                    OuRecipeDtlObservableCollection.Clear();
                }
            });

            // Resetting IsModify lets a later category switch in GetBsItems discard the unsaved
            // rows of this new package.
            IsModify = false;
            // The blank package is active, owned and operated by the current user at the current
            // location, with OrderBy 1. Its ID is not set here; Cancel and JudgeBsXdRp treat an ID
            // <= 0 as an unstored package.
            CurrentBsXdRp = new BsXdRp();
            CurrentBsXdRp.IsActive = true;
            CurrentBsXdRp.UserID = UserProfiles.UserID;
            CurrentBsXdRp.GroupMain = " ";
            CurrentBsXdRp.GroupSub = "  ";
            CurrentBsXdRp.LocationId = UserProfiles.LocationID;
            CurrentBsXdRp.OperId = UserProfiles.UserID;
            // A new Combo sequence number is drawn each time a blank package is made, including
            // the reload after a deletion.
            CurrentBsXdRp.Code = CommonServices.GetSequenceNum(EnumSequenceNumType.Combo).ToString();
            CurrentBsXdRp.OrderBy = 1;
        }


        /// <summary>
        /// 项目列表双击事件命令执行方法
        /// </summary>
        /// <param name="param">当前项目</param>
        private void DgComboMaintainMouseDoubleClickExecute(object param)
        {
            // Parameters that are not a BsItem are ignored.
            if (param is BsItem)
            {
                // 医嘱类型
                BsItem bsItem = param as BsItem;
                // Adding an item that is already in the grid raises the quantity of the first
                // matching row instead of adding a second row.
                for (int i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
                {
                    //重复的项目则在原有的基础上计数加1
                    if (OuRecipeDtlObservableCollection[i].ItemID == bsItem.ID)
                    {
                        OuRecipeDtl OuRecipeDtlModel = OuRecipeDtlObservableCollection[i];
                        // Removing and reinserting at index i keeps the row in place while the
                        // collection raises change notifications. Example: a row priced 10 with
                        // Totality 1 becomes Totality 2 and Amount 20, and Collect updates the
                        // total.
                        OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                        OuRecipeDtlModel.Totality ++;
                        OuRecipeDtlModel.AmountDiscount = OuRecipeDtlModel.Totality * OuRecipeDtlModel.PriceDiag * (1 - OuRecipeDtlModel.DiscDiag / 100);
                        OuRecipeDtlModel.AmountPay = OuRecipeDtlModel.Totality * OuRecipeDtlModel.PriceDiag * (OuRecipeDtlModel.DiscDiag / 100);
                        OuRecipeDtlModel.Amount = OuRecipeDtlModel.Totality * OuRecipeDtlModel.PriceDiag;
                        OuRecipeDtlObservableCollection.Insert(i, OuRecipeDtlModel);
                        Collect();
                        return;
                    }
                }
                // With no matching row, a new row with quantity 1 is appended.
                OuRecipeDtlObservableCollection.Add(SetOuRecipeDtl(bsItem));
                Collect();
            }
        }

        /// <summary>
        /// 删除套餐明细项目执行方法
        /// </summary>
        /// <param name="param">当前选择的项目对象</param>
        private void BtnDeleteXdRpDtlItemClickExecute(object param)
        {
            // Without delete rights a message is shown and nothing is removed.
            bool result = ViewModelBase.IsCanAccessThisModule("系统维护", "组合套餐维护", "删除/作废");
            if (result == false)
            {
                MessageBox.Show("你没有删除/作废权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param is OuRecipeDtl)
            {
                OuRecipeDtl OuRecipeDtlValue = param as OuRecipeDtl;
                // Removal is by reference; if the object is not in the collection nothing is
                // removed, but the total is still recomputed.
                OuRecipeDtlObservableCollection.Remove(OuRecipeDtlValue);
                Collect();
            }
        }
        /// <summary>
        /// 全部删除项目执行方法
        /// </summary>
        private void BtnDeleteAllXdRpDtlItemClickExecute()
        {
            bool result = ViewModelBase.IsCanAccessThisModule("系统维护", "组合套餐维护", "删除/作废");
            if (result == false)
            {
                MessageBox.Show("你没有删除/作废权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // Clearing every row and calling Collect sets Amount to 0, since the sum of an empty
            // sequence is 0.
            OuRecipeDtlObservableCollection.Clear();
            Collect();
        }


        /// <summary>
        /// 组合套餐数据格编辑完成的执行方法
        /// </summary>
        /// <param name="parameter">参数</param>
        private void DrgZhUserCellEditEndingExecute(object parameter)
        {
            // SelectedCells gives every selected cell; the cast chain expects the grid as the
            // event sender.
            var data = (parameter as EventInformation<EventArgs>).Sender as DataGrid;
            var dataGridCellInfoList = data.SelectedCells;
            if (dataGridCellInfoList != null && dataGridCellInfoList != null)
            {
                foreach (var dataGridCellInfo in dataGridCellInfoList)
                {
                    // Each cell passes its row item, so a row with several selected cells is
                    // recomputed once per cell.
                    InsertOuRecipeDtl(dataGridCellInfo);
                }
            }
        }

        /// <summary>
        /// 插入医嘱模板
        /// </summary>
        /// <param name="dataGridCellInfo">参数</param>
        public void InsertOuRecipeDtl(DataGridCellInfo dataGridCellInfo)
        {
            if (dataGridCellInfo.Item is OuRecipeDtl)
            {
                // 医嘱类型
                OuRecipeDtl OuRecipeDtlModel = dataGridCellInfo.Item as OuRecipeDtl;
                // The first row with the edited row's ItemID is replaced by the edited object,
                // with its amounts recomputed from the edited Totality; a non-row item or a row
                // with no match leaves the total unchanged.
                for (int i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
                {
                    //重复的项目则在原有的基础上计数加1
                    if (OuRecipeDtlObservableCollection[i].ItemID == OuRecipeDtlModel.ItemID)
                    {
                        OuRecipeDtlModel.AmountDiscount = OuRecipeDtlModel.Totality * OuRecipeDtlModel.PriceDiag * (1 - OuRecipeDtlModel.DiscDiag / 100);
                        OuRecipeDtlModel.AmountPay = OuRecipeDtlModel.Totality * OuRecipeDtlModel.PriceDiag * (OuRecipeDtlModel.DiscDiag / 100);
                        OuRecipeDtlModel.Amount = OuRecipeDtlModel.Totality * OuRecipeDtlModel.PriceDiag;
                        OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                        OuRecipeDtlObservableCollection.Insert(i, OuRecipeDtlModel);
                        Collect();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 处方费用合计
        /// </summary>
        private void Collect()
        {
            // Sums the row Amount values: rows of 20 and 12.5 give a total of 32.5.
            Amount = OuRecipeDtlObservableCollection.Sum(t => t.Amount);
        }


        #region 处方模板树

        /// <summary>
        /// 处方模板树选中改变执行方法
        /// </summary>
        /// <param name="param">参数</param>
        private void TvwXdRpDtlSelectedItemChangedExecute(object param)
        {
            if (param is TreeNodeTempate)
            {
                TreeNodeTempate treeNodeTempate = param as TreeNodeTempate;
                // Only level-2 nodes hold a package ID; level-1 nodes are ignored. The rows are
                // cleared first, so the old package's rows do not stay visible during the fetch.
                if (treeNodeTempate.NodeLv == 2)
                {
                    OuRecipeDtlObservableCollection.Clear();
                    DispatcherHelper.Initialize();
                    Task task = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The package and its rows are fetched on this background task;
                            // SelectItem posts the assignments to the UI thread itself.
                            SelectItem(treeNodeTempate);
                        }
                        catch (Exception ex)
                        {
                            FrmShowError.Show(ex);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 医嘱模板选择
        /// </summary>
        /// <param name="treeNodeTempate">当前选择的医嘱模板</param>
        private void SelectItem(TreeNodeTempate treeNodeTempate)
        {
            // The node ID is used both to read the package record and to fetch its detail rows.
            BsXdRp bsXdRp = DBClientService.GetModelByID<BsXdRp>(treeNodeTempate.ID);
            List<OuRecipeDtl> OuRecipeDtlList = SystemMaintenanceService.GetXdRpDtlByXdRpID(treeNodeTempate.ID);
            ObservableCollection<OuRecipeDtl> recipeDtlCollection = new ObservableCollection<OuRecipeDtl>();
            foreach (OuRecipeDtl OuRecipeDtl in OuRecipeDtlList)
            {
                recipeDtlCollection.Add(OuRecipeDtl);
            }
            // CurrentMzFeety triggers GetBsItems, which may reset the row collection, so the
            // loaded rows are assigned only after it; CurrentOpenType then updates IsUserShow.
            DispatcherHelper.CheckBeginInvokeOnUI((ObservableCollection<OuRecipeDtl> tempOuRecipeDtlObservableCollection, BsXdRp bsXdRpInfo) =>
            {
                CurrentBsXdRp = bsXdRpInfo;
                CurrentMzFeety = CurrentBsXdRp.FeeMzId;
                CurrentOpenType = bsXdRpInfo.LsOpenType;
                OuRecipeDtlObservableCollection = tempOuRecipeDtlObservableCollection;
                // Marking the package as loaded makes later category switches keep its rows;
                // Collect rebuilds the total from the loaded rows rather than from the stored
                // Amount.
                IsModify = true;
                Collect();
            }, recipeDtlCollection, bsXdRp);
        }
        #endregion
        /// <summary>
        /// 保存处方模板命令执行方法
        /// </summary>
        private void BtnSaveClickExecute()
        {
            // Without edit rights a message is shown and nothing is saved or deleted.
            bool result = ViewModelBase.IsCanAccessThisModule("系统维护", "组合套餐维护", "编辑");
            if (result == false)
            {
                MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // With no current package the save does nothing.
            if (CurrentBsXdRp != null)
            {
                JudgeBsXdRp();
            }
        }

        private void JudgeBsXdRp()
        {
            // The checks run in order: a doctor for open type 1, then a name, then the rows. A
            // stored package (ID > 0) whose rows were all removed is offered for deletion; an
            // unstored package with no rows matches no branch, so nothing happens and no message
            // is shown.
            if (CurrentOpenType == 1 && CurrentBsXdRp.UserID <= 0)
            {
                FrmMessageRemind.Show("个人套餐，请选择医生！");
            }
            else if (CurrentBsXdRp.Name == null || CurrentBsXdRp.Name.Trim() == string.Empty)
            {
                FrmMessageRemind.Show("请填写套餐名称！");
            }
            else if (OuRecipeDtlObservableCollection.Count <= 0 && CurrentBsXdRp.ID > 0)
            {
                // The dialog result is read through .Value, and only a true answer deletes the
                // package.
                bool result = FrmMessageBox.ShowDialog(string.Format("是否删除当前【{0}】套餐？", CurrentBsXdRp.Name), "系统提示").Value;
                if (result)
                {
                    // The server message is shown either way; the screen reloads only when
                    // ErrorCode is 0.
                    ReturnValue tempReturnValue = SystemMaintenanceService.DeleteXdRpByID(CurrentBsXdRp.ID);
                    FrmMessageRemind.Show(tempReturnValue.ErrorMsg);
                    if (tempReturnValue.ErrorCode == 0) UcComboMaintainLoadedExecute();
                }
            }
            else if (OuRecipeDtlObservableCollection.Count > 0)
            {
                SaveBsXdRp();
            }
        }

        /// <summary>
        /// 保存处方模板
        /// </summary>
        private void SaveBsXdRp()
        {
            // The derived fields are filled first, because the check below reads WbCode.
            GetCurrentBsXdRp();
            // An empty WbCode means the name produced no code, so the save is refused.
            if (CurrentBsXdRp.WbCode == string.Empty)
            {
                FrmMessageRemind.Show("填写的名称不规范！");
                return;
            }
            // Every grid row becomes one detail record through SetBsXdRpDtl.
            List<BsXdRpDtl> BsXdRpDtlList = new List<BsXdRpDtl>();
            foreach (var OuRecipeDtl in OuRecipeDtlObservableCollection)
            {
                BsXdRpDtlList.Add(SetBsXdRpDtl(OuRecipeDtl));
            }
            // The package and its detail records go to the service in one call, and its message is
            // shown whatever the outcome.
            ReturnValue tempReturnValue = SystemMaintenanceService.SaveXdRpAndXdRpDtl(CurrentBsXdRp, BsXdRpDtlList);
            FrmMessageRemind.Show(tempReturnValue.ErrorMsg);
            // 存好的新套餐同从树中选出的一样是修改，换收费类别不再清去其明细
            if (tempReturnValue.ErrorCode == 0)
                IsModify = true;
            // The tree is reloaded after every save attempt, successful or not.
            SetTreeView();
        }

        /// <summary>
        /// 获取当前模板
        /// </summary>
        private void GetCurrentBsXdRp()
        {
            // Copies the open type, category and total into the package, then derives its spelling
            // codes from the name.
            CurrentBsXdRp.LsOpenType = CurrentOpenType;
            CurrentBsXdRp.FeeMzId = CurrentMzFeety;
            CurrentBsXdRp.Amount = Amount;           
            CurrentBsXdRp.PyCode = SpellCodeHelper.GetFirstPYLetter(CurrentBsXdRp.Name);
            // Codes longer than six characters are cut: "ABCDEFGH" becomes "ABCDEF", while shorter
            // codes are kept as they are.
            CurrentBsXdRp.PyCode = CurrentBsXdRp.PyCode.Length > _codeLength ? CurrentBsXdRp.PyCode.Substring(0, _codeLength) : CurrentBsXdRp.PyCode;
            CurrentBsXdRp.WbCode = PyWbHelper.SixBitWBCode(CurrentBsXdRp.Name);
            // WbCode is cut to the same six-character limit.
            CurrentBsXdRp.WbCode = CurrentBsXdRp.WbCode.Length > _codeLength ? CurrentBsXdRp.WbCode.Substring(0, _codeLength) : CurrentBsXdRp.WbCode;
        }

        /// <summary>
        /// 取消命令执行方法
        /// </summary>

        private void Cancel()
        {
            // Cancel discards a package that is not yet stored, and starts a new one. A loaded
            // package (ID > 0) is read back from the server the way a tree pick loads it.
            if (CurrentBsXdRp.ID <= 0)
            {
                AddNewXdRp();
            }
            else SelectItem(new TreeNodeTempate { ID = CurrentBsXdRp.ID, NodeLv = 2 });
        }

        /// <summary>
        /// 删除医嘱模板命令执行方法
        /// </summary>
        /// <param name="param">参数</param>
        private void BtnDetailClickExecute(object param)
        {
            // Without delete rights a message is shown and nothing is deleted.
            bool result = ViewModelBase.IsCanAccessThisModule("系统维护", "组合套餐维护", "删除/作废");
            if (result == false)
            {
                MessageBox.Show("你没有删除/作废权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param is TreeNodeTempate)
            {
                TreeNodeTempate t = param as TreeNodeTempate;
                // Only level-2 nodes can be deleted, and the confirmation shows the node's Name.
                if (t.NodeLv == 2)
                {
                    bool isDelete = FrmMessageBox.ShowDialog(string.Format("是否删除当前【{0}】套餐？", t.Name), "系统提示").Value;
                    if (isDelete)
                    {
                        // The server message is shown, and the screen reloads whatever the
                        // ErrorCode, going back to a blank package.
                        ReturnValue tempReturnValue = SystemMaintenanceService.DeleteXdRpByID(t.ID);
                        FrmMessageRemind.Show(tempReturnValue.ErrorMsg);
                        UcComboMaintainLoadedExecute();
                    }
                }
            }
        }

        /// <summary>
        /// 医嘱模板收费项目列表搜索命令执行方法
        /// </summary>
        /// <param name="param">查询参数</param>
        private void SearchBsItemsExecute(object param)
        {
            // A null parameter restores the full list; otherwise the lower-cased text is matched
            // as a substring of the lower-cased Name, PyCode or WbCode, and an empty string
            // matches every item.
            if (param != null)
            {
                string strSearch = param.ToString().ToLower();
                // Example: the text "AB" is lowered to "ab" and keeps an item whose PyCode is
                // "ABCD".
                BsItemList = _allBsItemList.FindAll(t => (t.Name.ToLower().Contains(strSearch)
                                                              || t.PyCode.ToLower().Contains(strSearch)
                                                              || t.WbCode.ToLower().Contains(strSearch)));
            }
            else
            {
                BsItemList = _allBsItemList;
            }
        }

    }
}
