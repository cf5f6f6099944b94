/*
 * Backs a screen where items are picked from a full price list into the current location's own
 * list and then saved. LoadData splits the service's item list into a candidate pool and the items
 * already logged for the location. Ticking candidates is capped through a running count, insert
 * moves ticked candidates from another location across and out of the pool, and search filters the
 * pool. Save sends only the moved items and reloads on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmPriceMaintainViewModel : ViewModelBase
    {

        #region 全局变量
        private BsItem _selectedBsItem = null;
        private ObservableCollection<BsItem> _bsItemObservableCollection;
        private ObservableCollection<BsItem> _selectedBsItemObservableCollection;
        /// <summary>
        /// Running count of ticked candidates, raised and lowered by CheckBsItem and set back to 0
        /// after a save.
        /// </summary>
        private int _selectedNum = 0;
        private string _itemPriceSearchItem;
        /// <summary>
        /// Upper limit for SelectedNum; CheckBsItem refuses a tick once the count has reached it.
        /// </summary>
        private const int _manCount = 200;
        /// <summary>
        /// Full item list from the service, refilled on every LoadData call.
        /// </summary>
        private List<BsItem> _bsItemPriceAllList;
        /// <summary>
        /// Candidate pool: the full list minus the items already logged for this location. Searches
        /// filter this list, and BtnInsertClickExecute removes moved items from it so later
        /// searches no longer show them.
        /// </summary>
        private List<BsItem> _oldBsItemPriceQry;

        #region 属性

        public BsItem SelectedBsItem
        {
            get { return _selectedBsItem; }
            set
            {
                SetProperty(ref _selectedBsItem, value);
            }
        }
        public ObservableCollection<BsItem> BsItemObservableCollection
        {
            get { return _bsItemObservableCollection; }
            set
            {
                SetProperty(ref _bsItemObservableCollection, value);
            }
        }

        public ObservableCollection<BsItem> SelectedBsItemObservableCollection
        {
            get { return _selectedBsItemObservableCollection; }
            set
            {
                SetProperty(ref _selectedBsItemObservableCollection, value);
            }
        }

        public int SelectedNum
        {
            get { return _selectedNum; }
            set
            {
                SetProperty(ref _selectedNum, value);
            }
        }

        public string ItemPriceSearchItem
        {
            get { return _itemPriceSearchItem; }
            set
            {
                SetProperty(ref _itemPriceSearchItem, value);
            }
        }

        [DefaultValue(false)]
        public bool IsEdit { get; set; } = false;



        #endregion
        #endregion

        #region CommandProperty


        public ICommand BtnSaveClickCommand { get; private set; }
        public ICommand BtnSearchClickCommand { get; private set; }
        public ICommand BtnInsertClickCommand { get; private set; }
        public ICommand OpenDictionaryMainClickCommand { get; private set; }
        public ICommand ChkSelectItemSelectItemCommand { get; private set; }

        #endregion


        public FrmPriceMaintainViewModel()
        {

            LoadData();
        }

        #region 方法实现
        private object _layoutDisplayContent = null;

        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        private void OpenDictionaryMainClickExecute(object obj)
        {
            // Access is looked up by the module path and action name; without edit rights the
            // content area stays unchanged.
            var isHasEditAuth = IsCanAccessThisModule("系统维护", "项目字典维护", "编辑");
            if (!isHasEditAuth)
            {
                MessageBox.Show("你没有编辑的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("FrmDictionaryMaintain1");
        }

        private void BtnInsertClickExecute(object obj)
        {

            // Works on deep clones of both bound collections. At the end, clones of the results
            // are assigned back, so the view gets whole new collections rather than edits to the
            // old ones.
            var bsItemObservableCollection = BsItemObservableCollection.Where(t => t.IsCheck).ToObservableCollection();
            var selectedBsItemObservableCollection = SelectedBsItemObservableCollection.DeepClone() as ObservableCollection<BsItem>;
            var tempBsItemObservableCollection = BsItemObservableCollection.DeepClone() as ObservableCollection<BsItem>;
            bool hadFilterSelectedItem = false;
            foreach (var item in bsItemObservableCollection)
            {
                // Only ticked items from another location are moved (BtnSaveClickExecute sends
                // those). An item of the current location stays and triggers the notice below.
                if (item.LocationId != UserProfiles.LocationID)
                {


                    selectedBsItemObservableCollection.Add(item);
                    // The ticked item is an original object while tempBsItemObservableCollection
                    // holds clones, so it is matched by ID rather than by reference.
                    tempBsItemObservableCollection.Remove(tempBsItemObservableCollection.FirstOrDefault(t => t.ID == item.ID));
                    _oldBsItemPriceQry.Remove(_oldBsItemPriceQry.FirstOrDefault(t => t.ID == item.ID));
                }
                else
                {
                    hadFilterSelectedItem = true;
                }
            }
            SelectedBsItemObservableCollection = selectedBsItemObservableCollection.DeepClone() as ObservableCollection<BsItem>;
            BsItemObservableCollection = tempBsItemObservableCollection.DeepClone() as ObservableCollection<BsItem>;
            if (hadFilterSelectedItem)
            {
                FrmMessageRemind.Show("本次添加已过滤了本店已有项目！");
            }
            IsEdit = true;



        }

        private void BtnSearchClickExecute(object obj)
        {

            // If the user declines the prompt, neither the insert nor the search runs.
            if (BsItemObservableCollection.Count(t => t.IsCheck) > 0)
            {
                bool? result = FrmMessageBox.ShowDialog("您已选择了项目但未添加至【我的药品】，是否添加？", "系统提示");
                if (result.Value == true)
                {
                    BtnInsertClickExecute(0);
                    ItemPriceSearch();
                }
            }
            else
            {
                ItemPriceSearch();
            }
        }

        private void ItemPriceSearch()
        {

            if (string.IsNullOrWhiteSpace(ItemPriceSearchItem))
            {
                // An empty or whitespace search shows the whole candidate pool again.
                BsItemObservableCollection = new ObservableCollection<BsItem>(_oldBsItemPriceQry);
            }
            else
            {
                // Name is matched case-sensitively, while Code, PyCode and WbCode are lowercased
                // on both sides. A null PyCode or WbCode counts as no match, so "ab" finds an item
                // coded "AB12".
                BsItemObservableCollection = _oldBsItemPriceQry.FindAll(t => t.Name.Contains(ItemPriceSearchItem)
                         || t.Code.ToLower().Contains(ItemPriceSearchItem.ToLower())
                         || (t.PyCode?.ToLower().Contains(ItemPriceSearchItem.ToLower()) ?? false)
                         || (t.WbCode?.ToLower().Contains(ItemPriceSearchItem.ToLower()) ?? false)).ToObservableCollection();
            }
        }

        private void BtnSaveClickExecute(object parameter)
        {
            // The item list is built here on the calling thread, before the service call moves to
            // a background task. Items loaded as already selected carry the current LocationId, so
            // only newly inserted ones are sent.
            DispatcherHelper.Initialize();
            var bsItemList = SelectedBsItemObservableCollection.Where(t => t.LocationId != UserProfiles.LocationID).ToList();
            Task.Factory.StartNew(() =>
            {
                IsProcessBusy = true;

                ReturnValue result = Service.SystemMaintenance.SaveSelectedLocationItem(bsItemList, UserProfiles.UserID, UserProfiles.LocationID);

                // The result message and the reload go through the UI dispatcher because they
                // touch bound collections.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    FrmMessageRemind.Show(result.ErrorMsg);
                    if (result.ErrorCode == 1)
                    {
                        LoadData();
                    }
                });
            }).ContinueWith(newTask =>
            {
                IsEdit = false;
                IsProcessBusy = false;
                SelectedNum = 0;
            });
        }

        private void ChkSelectItemSelectItemExecute(object parameter)
        {
            BsItem bsItem = null;
            // The command parameter takes priority; the current row is only the fallback.
            if (parameter != null && parameter is BsItem)
            {
                bsItem = parameter as BsItem;
            }
            else if (SelectedBsItem != null)
            {
                bsItem = SelectedBsItem;
            }
            else
            {
                FrmMessageRemind.Show("未知问题！");
                return;
            }
            CheckBsItem(bsItem);
        }

        private void CheckBsItem(BsItem bsItem)
        {
            // IsCheck holds the item's new state here. For example, with SelectedNum at 200
            // another tick is undone and the count stays 200; otherwise the count goes up by one,
            // and an untick lowers it by one.
            if (bsItem.IsCheck)
            {
                if (SelectedNum >= _manCount)
                {
                    FrmMessageRemind.Show("最多只支持选择200条记录，请保存后再进行操作！");
                    BsItemObservableCollection.Foreach((item, index) =>
                    {
                        if (item.ID == bsItem.ID)
                        {
                            item.IsCheck = false;
                        }
                    });
                    // The collection is replaced by a clone so the view is refreshed with the
                    // untick that was forced above.
                    BsItemObservableCollection = (BsItemObservableCollection.DeepClone() as ObservableCollection<BsItem>);
                }
                else
                    SelectedNum++;
            }
            else
            {
                SelectedNum--;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        protected override void LoadData()
        {
            _bsItemPriceAllList = Service.SystemMaintenance.GetBsItemPriceQry(5037);
            //仅获取本科室
            var bsSelectedLocItemLogList = Service.DBClientService.GetList<BsSelectedLocItemLog>("LocationID=@0", UserProfiles.LocationID);
            // The logged item IDs are joined into a comma-separated string. Each candidate's ID is
            // matched as text against the split list, so IDs are compared as strings, not numbers.
            string itemIds = string.Join(",", bsSelectedLocItemLogList.Select(t => t.ItemId));
            if (!string.IsNullOrWhiteSpace(itemIds))
            {
                _oldBsItemPriceQry = _bsItemPriceAllList.FindAll(t => !itemIds.Split(',').Contains(t.ID.ToString()));
                var selectedBsItemObservableCollectionList = _bsItemPriceAllList.FindAll(t => itemIds.Split(',').Contains(t.ID.ToString()));
                // Items already logged are stamped with the current location. This is what keeps
                // them out of the save list and lets the insert step tell them apart.
                selectedBsItemObservableCollectionList.ForEach(t => t.LocationId = UserProfiles.LocationID);
                SelectedBsItemObservableCollection = new ObservableCollection<BsItem>(selectedBsItemObservableCollectionList);
            }
            else
            {
                // With nothing logged for this location, the whole list becomes the pool and the
                // selected side starts empty.
                _oldBsItemPriceQry = _bsItemPriceAllList.DeepClone() as List<BsItem>;
                SelectedBsItemObservableCollection = new ObservableCollection<BsItem>();
            }
            // The list view is built from the same item objects as the pool. Inserts later work on
            // clones and remove from the pool by ID.
            BsItemObservableCollection = new ObservableCollection<BsItem>(_oldBsItemPriceQry);

        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Each command wraps one private handler above. This has to run before the view binds
            // to these properties, because they start out null.
            BtnSaveClickCommand = new ViewModelCommand(BtnSaveClickExecute);
            BtnSearchClickCommand = new ViewModelCommand(BtnSearchClickExecute);
            BtnInsertClickCommand = new ViewModelCommand(BtnInsertClickExecute);
            OpenDictionaryMainClickCommand = new ViewModelCommand(OpenDictionaryMainClickExecute);
            ChkSelectItemSelectItemCommand = new ViewModelCommand(ChkSelectItemSelectItemExecute);
        }


        #endregion

        #region 属性
        private bool _isProcessBusy = false;
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set
            {
                SetProperty(ref _isProcessBusy, value);
            }
        }

        #endregion
    }
}
