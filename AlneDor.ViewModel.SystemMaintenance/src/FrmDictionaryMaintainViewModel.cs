using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 项目字典维护
    /// </summary>
    public class FrmDictionaryMaintainViewModel : ViewModelBase
    {
        private List<BsRecipeLimit> _lstRecipeLimit = new List<BsRecipeLimit>();
        private PMInitBsItemComboBox _itemComboBox;
        private List<BsItem> _allBsItemList = new List<BsItem>();
        private ObservableCollection<BsItem> _bsItemList = new ObservableCollection<BsItem>();
        private string _searchText;
        private BsItem _currentBsItem;
        private List<BsItemDrug> _lstBsItemDrug = new List<BsItemDrug>();
        private int _tabIndex;

        /// <summary>
        /// 加载下拉框与本诊所的项目
        /// </summary>
        public FrmDictionaryMaintainViewModel()
        {
            LoadData();
        }

        /// <summary>
        /// 是否作为其它界面的子界面打开
        /// </summary>
        public bool IsSub { get; set; }

        /// <summary>
        /// 当前项目的限制
        /// </summary>
        public List<BsRecipeLimit> LstRecipeLimit
        {
            get { return _lstRecipeLimit; }
            set { SetProperty(ref _lstRecipeLimit, value); }
        }

        /// <summary>
        /// 下拉框：单位、门诊费别、公费限额、组别、子组别
        /// </summary>
        public PMInitBsItemComboBox ItemComboBox
        {
            get { return _itemComboBox; }
            set { SetProperty(ref _itemComboBox, value); }
        }

        /// <summary>
        /// 显示的项目（按查询条件过滤）
        /// </summary>
        public ObservableCollection<BsItem> BsItemList
        {
            get { return _bsItemList; }
            set { SetProperty(ref _bsItemList, value); }
        }

        /// <summary>
        /// 查询条件：名称、编码或拼音码
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        /// <summary>
        /// 当前页：0 全部项目，1 库存物品（出入库界面的物品树只列库存物品）
        /// </summary>
        public int TabIndex
        {
            get { return _tabIndex; }
            set { SetProperty(ref _tabIndex, value); Search(); }
        }

        /// <summary>
        /// 当前项目，选中时取其药品库存设置
        /// </summary>
        public BsItem CurrentBsItem
        {
            get { return _currentBsItem; }
            set
            {
                SetProperty(ref _currentBsItem, value);
                LstBsItemDrug = value == null || value.ID == 0 ? new List<BsItemDrug>() : Config.Service.SystemMaintenance.GetBsItemDrugQry(value.ID);
            }
        }

        /// <summary>
        /// 当前项目的药品库存设置
        /// </summary>
        public List<BsItemDrug> LstBsItemDrug
        {
            get { return _lstBsItemDrug; }
            set { SetProperty(ref _lstBsItemDrug, value); }
        }

        /// <summary>
        /// 作为子界面关闭时，通知打开它的界面项目字典已更新
        /// </summary>
        public void SubPublish()
        {
            if (IsSub)
                EventAggregatorInstance.Publish<string>("BsItem", "基本表更新通知");
        }

        /// <summary>
        /// 加载数据：下拉框只取一次，项目每次重取
        /// </summary>
        protected override void LoadData()
        {
            if (ItemComboBox == null)
                ItemComboBox = Config.Service.SystemMaintenance.InitBsItemComboBox();
            _allBsItemList = Config.Service.SystemMaintenance.GetBsItemPriceQry(UserProfiles.LocationID);
            Search();
        }

        /// <summary>
        /// 按名称、编码或拼音码过滤项目
        /// </summary>
        protected override void Search()
        {
            string strSearch = (SearchText ?? string.Empty).Trim().ToLower();
            BsItemList = new ObservableCollection<BsItem>(_allBsItemList.FindAll(t => (TabIndex == 0 || t.IsOnlyForSys) && (strSearch.Length == 0
                                                              || (t.Name ?? string.Empty).ToLower().Contains(strSearch)
                                                              || (t.Code ?? string.Empty).ToLower().Contains(strSearch)
                                                              || (t.PyCode ?? string.Empty).ToLower().Contains(strSearch))));
        }

        /// <summary>
        /// 项目的新增与修改须有“项目字典维护”的编辑权限（同调整收费价格）
        /// </summary>
        private bool CanEdit()
        {
            if (IsCanAccessThisModule("系统维护", "项目字典维护", "编辑"))
                return true;
            AlneDor.Toolkit.MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
            return false;
        }

        /// <summary>
        /// 新增本诊所的有效项目
        /// </summary>
        protected override void AddNew()
        {
            if (!CanEdit())
                return;
            BsItem bsItem = new BsItem { LocationId = UserProfiles.LocationID, IsActive = true, Totality = 1, IsOnlyForSys = TabIndex == 1 };
            BsItemList.Add(bsItem);
            CurrentBsItem = bsItem;
        }

        /// <summary>
        /// 保存当前项目：新项目新增，已有项目修改；成功后重新加载
        /// </summary>
        protected override bool Save()
        {
            if (CurrentBsItem == null || !CanEdit())
                return false;
            if (string.IsNullOrWhiteSpace(CurrentBsItem.Name))
            {
                FrmMessageRemind.Show("请填写项目名称！");
                return false;
            }
            // 库存物品在各单据的物品树中按物品分组列出
            if (CurrentBsItem.IsOnlyForSys && CurrentBsItem.GroupMainId <= 0)
            {
                FrmMessageRemind.Show("请选择物品分组！");
                return false;
            }
            CurrentBsItem.PyCode = SpellCodeHelper.GetFirstPYLetter(CurrentBsItem.Name);
            CurrentBsItem.WbCode = PyWbHelper.SixBitWBCode(CurrentBsItem.Name);
            CurrentBsItem.UnitDiag = ItemComboBox.LstBsUnit.Where(t => t.ID == CurrentBsItem.UnitDiagId).Select(t => t.Name).FirstOrDefault();
            CurrentBsItem.ModiOperId = UserProfiles.UserID;
            CurrentBsItem.ModiTime = Config.Service.DBClientService.GetServerTime();
            bool isSave = CurrentBsItem.ID == 0 ? Config.Service.DBClientService.Add(CurrentBsItem) > 0 : Config.Service.DBClientService.Update(CurrentBsItem);
            if (!isSave)
            {
                FrmMessageRemind.Show("保存失败！");
                return false;
            }
            FrmMessageRemind.Show("保存成功！");
            // 开药、入库等界面的项目取自缓存：重新读取（诊疗项目表已取过时同样重取）
            Config.Common.UtilsLocCache.GetCacheAll<BsItem>(false);
            if (UserProfiles.chargeItemAll != null)
                UserProfiles.chargeItemAll = Config.Service.OuCharge.GetTreatmentItems(0, UserProfiles.LocationID);
            LoadData();
            SubPublish();
            return true;
        }
    }
}
