/*
 * A view model for editing VIP charge plans: Init loads the active VIP levels and every plan,
 * makes the first plan current and fills its item rows, pricing each row from the local item
 * cache. Commands let the user add items by picking them, delete rows or whole plans, save the
 * current plan with its rows, open the level editor, and publish the row list to other view models
 * through the event aggregator. After every in-place edit, a list property is reassigned with a
 * deep clone, so the binding gets a new reference and a change notification. A VipCard received
 * through a subscription supplies the card ID that AddRechargeItem merges counts against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;
using AlneDor.Config;
using AlneDor.Model.Custom;
using DataSet = System.Data.DataSet;
using OuPatientService = AlneDor.Config.Service.OuPatient;


namespace AlneDor.ViewModel.OuPatient
{
    public class FrmVIPSettingViewModel : ViewModelBase
    {
        #region 实体定义
        /// <summary>
        /// Item rows of the current plan; methods edit this list in place and then replace it with
        /// a clone.
        /// </summary>
        private List<VipChargeItem> _lstVipChargeItem = new List<VipChargeItem>();

        public List<VipChargeItem> LstVipChargeItem
        {
            get { return _lstVipChargeItem; }
            set { SetProperty(ref _lstVipChargeItem, value, true); }
        }

        //charge
        private List<VipChargeConfig> _lstVipChargeConfig = new List<VipChargeConfig>();

        public List<VipChargeConfig> LstVipChargeConfig
        {
            get { return _lstVipChargeConfig; }
            set { SetProperty(ref _lstVipChargeConfig, value, true); }
        }

        private List<BsVipLevel> _lstVipLevel = new List<BsVipLevel>();

        public List<BsVipLevel> LstVipLevel
        {
            get { return _lstVipLevel; }
            set { SetProperty(ref _lstVipLevel, value, true); }
        }

        /// <summary>
        /// Selected plan; SelectionChange loads its rows, and new rows take its ID as VccID.
        /// </summary>
        private VipChargeConfig _currentVipChargeConfig;

        public VipChargeConfig CurrentVipChargeConfig
        {
            get { return _currentVipChargeConfig; }
            set { SetProperty(ref _currentVipChargeConfig, value, true); }
        }

        //充次的vipcard明细
        private List<VipReckoningCharge> _lstVipReckoningCharge;

        public List<VipReckoningCharge> LstVipReckoningCharge
        {
            get { return _lstVipReckoningCharge; }
            set { SetProperty(ref _lstVipReckoningCharge, value, true); }
        }

        /// <summary>
        /// Filled by the event subscription; AddRechargeItem reads its ID, so a card must arrive
        /// before that method runs.
        /// </summary>
        private VipCard _vipCard;

        public VipCard VipCardInfom
        {
            get { return _vipCard; }
            set { SetProperty(ref _vipCard, value, true); }
        }

        //是否可设置收费项(充值不能设置收费项)
        private bool _isChargeItemEnable;

        /// <summary>
        /// Set by CheckIsChargeItemEnable from the VIP type ID.
        /// </summary>
        public bool IsChargeItemEnable
        {
            get { return _isChargeItemEnable; }
            set { SetProperty(ref _isChargeItemEnable, value, true); }
        }

        #endregion 实体定义

        //选中收费项
        public ICommand SelectItemClickCommand { get; private set; }
        //下拉框事件
        public ICommand SelectionChangeCommand { get; private set; }
        //保存
        public ICommand SaveCommand { get; private set; }
        //删除
        public ICommand ButtonDeleteClickCommand { get; private set; }
        //会员充次删除按钮
        public ICommand ButtonDeleteClickCommand2 { get; private set; }
        //加载表格数据到his
        public ICommand AddItemsCommand { get; private set; }
        //会员等级设置
        public ICommand VipLevelSetCommand { get; private set; }

        /// <summary>
        /// Passing false skips the data load, but the subscription and all commands are still set
        /// up.
        /// </summary>
        public FrmVIPSettingViewModel(bool exeInit = true)
        {
            if (exeInit)
                Init();
            SubScribeInit();

            // Each command forwards its binding parameter to the matching private method.
            this.SelectItemClickCommand = new ViewModelCommand((parameter) =>
            {
                SelectItemClickExecute(parameter);
            });

            this.SelectionChangeCommand = new ViewModelCommand((parameter) =>
            {
                SelectionChange(parameter);
            });

            this.SaveCommand = new ViewModelCommand((parameter) =>
            {
                Save();
            });

            this.ButtonDeleteClickCommand = new ViewModelCommand((parameter) =>
            {
                ButtonDeleteClick(parameter);
            });

            this.ButtonDeleteClickCommand2 = new ViewModelCommand((parameter) =>
            {
                ButtonDeleteClick2(parameter);
            });

            this.AddItemsCommand = new ViewModelCommand((parameter) =>
            {
                AddItemsExecute();
            });
            this.VipLevelSetCommand = new ViewModelCommand((parameter) =>
            {
                VipLevelSetExecute();
            });

        }



        /// <summary>
        /// 会员等级设置
        /// </summary>
        private void VipLevelSetExecute()
        {
            // Opens the generic list editor on the BsVipLevel table.
            AlneDor.Client.Base.BaseForm.FrmBasicList formBasicList = new FrmBasicList("BsVipLevel","IsActive",new object[]{ "" }, "会员等级");
            formBasicList.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            // Only a false dialog result triggers Init to reload levels and plans; a true or null
            // result leaves the current lists as they are.
            if (formBasicList.ShowDialog() == false)
            {
                Init();
            }

        }

        /// <summary>
        /// A VipCard published under this key replaces VipCardInfom.
        /// </summary>
        private void SubScribeInit()
        {
            //快捷开卡
            this.EventAggregatorInstance.Subscribe<VipCard>(this, "VIPViewMode-VipCardInfo",
                VipCardInfo =>
                {
                    VipCardInfom = VipCardInfo;
                });
        }

        /// <summary>
        /// 加载表格数据到his
        /// </summary>
        private void AddItemsExecute()
        {
            // Publishes only a non-empty list, and sends the list reference itself rather than a
            // copy.
            if (LstVipChargeItem != null && LstVipChargeItem.Count > 0)
                EventAggregatorInstance.Publish(LstVipChargeItem, "VIPSetting-LstVipChargeItem");

        }

        /// <summary>
        /// 会员充次方法
        /// </summary>
        /// <param name="lstVipChargeItem"></param>
        private void AddRechargeItem(List<VipChargeItem> lstVipChargeItem)
        {
            // Starts from the counts already stored for the card, then merges the given items into
            // them by ItemId.
            LstVipReckoningCharge =
                OuPatientService.GetVipReckoningChargeListByCardId(this.VipCardInfom.ID);

            foreach (var item in lstVipChargeItem)
            {
                // Example: a stored row with TotalCount 5 and an incoming item with TotalCount 3
                // becomes CurrentAddCount 3 and TotalCount 8; an item with no stored row is added
                // with TotalCount 3 and ConsumeCount 0.
                VipReckoningCharge _vipReckoningCharge = LstVipReckoningCharge.Find(t => t.ItemId == item.ItemId);
                if (_vipReckoningCharge != null)
                {
                    // Find returns the same object held in _vipReckoningCharge, so these lines
                    // update that row in place; TotalCount is read from it before being
                    // overwritten.
                    LstVipReckoningCharge.Find(t => t.ItemId == item.ItemId).CurrentAddCount = item.TotalCount;
                    LstVipReckoningCharge.Find(t => t.ItemId == item.ItemId).TotalCount = _vipReckoningCharge.TotalCount + item.TotalCount;
                }
                else
                {
                    _vipReckoningCharge = new VipReckoningCharge();
                    _vipReckoningCharge.VipCardID = this.VipCardInfom.ID;
                    _vipReckoningCharge.ItemId = item.ItemId;
                    _vipReckoningCharge.TotalCount = item.TotalCount;
                    _vipReckoningCharge.ConsumeCount = 0;
                    LstVipReckoningCharge.Add(_vipReckoningCharge);
                }

            }
            //前台数据
            LstVipReckoningCharge = LstVipReckoningCharge.DeepClone() as List<VipReckoningCharge>;
        }

        /// <summary>
        /// 点击头表删除按钮
        /// </summary>
        private void ButtonDeleteClick(object parameter)
        {
            // Any other parameter type does nothing.
            if (parameter is VipChargeConfig)
            {
                var vipChargeConfig = parameter as VipChargeConfig;

                // An ID of 0 marks a plan not yet stored, so it is dropped from the list only,
                // with no prompt and no database call.
                if (vipChargeConfig.ID == 0)
                {
                    LstVipChargeConfig.Remove(vipChargeConfig);
                    LstVipChargeConfig = LstVipChargeConfig.DeepClone() as List<VipChargeConfig>;
                    return;
                }

                // A stored plan is deleted only after the user confirms.
                if (FrmMessageBox.ShowDialog("是否确定删除？", "系统提示") == true)
                {
                    // The plan row is deleted first, then the item rows stored under that plan,
                    // then the plan is dropped from the list.
                    DBClientService.DeleteModelByID<VipChargeConfig>(vipChargeConfig.ID);
                    DBClientService.Delete<VipChargeItem>(DBClientService.GetList<VipChargeItem>
                        ("VccID= @0", new object[] { vipChargeConfig.ID }), true);
                    LstVipChargeConfig.Remove(vipChargeConfig);
                    LstVipChargeConfig = LstVipChargeConfig.DeepClone() as List<VipChargeConfig>;
                }
            }
        }

        /// <summary>
        /// 点击表格删除按钮
        /// </summary>
        private void ButtonDeleteClick2(object parameter)
        {
            // If the parameter is not a VipChargeItem, the cast yields null, nothing is removed,
            // and the list is still re-cloned.
            var item = parameter as VipChargeItem;
            LstVipChargeItem.Remove(item);
            LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            // The plan and its rows are saved together; an ErrorCode of 0 counts as success.
            ReturnValue returnValue =OuPatientService.SaveVipChargeConfig(CurrentVipChargeConfig, LstVipChargeItem);
            if (returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                // Init reloads everything after a save, so the first plan by level becomes current
                // again rather than the one just saved.
                Init();
            }
            else
                FrmMessageRemind.Show("保存失败！");
        }

        /// <summary>
        /// 选择不同的充次方案
        /// </summary>
        private void SelectionChange(object parameter)
        {
            // With no current plan, the rows are left untouched.
            if (CurrentVipChargeConfig == null) return;
            // Existing rows are cleared first, so rows from the previous plan never mix with the
            // new ones.
            LstVipChargeItem.Clear();

            List<VipChargeItem> lst = DBClientService.GetList<VipChargeItem>
                ("VccID= @0", new object[] { CurrentVipChargeConfig.ID });
            foreach (var item in lst)
            {
                // Price comes from the item's PriceDiag; ItemName and VIPPrice also come from the
                // cached item.
                BsItem bsItem = UtilsLocCache.GetCacheByID<BsItem>(item.ItemId);
                item.Price = bsItem.PriceDiag;
                item.ItemName = bsItem.Name;
                item.VIPPrice = bsItem.VIPPrice;
                LstVipChargeItem.Add(item);
            }
            LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;

        }

        private void CheckIsChargeItemEnable(int vipTypeID)
        {
            // Only type ID 1 allows items; any other type disables them and replaces the rows with
            // an empty list.
            if (vipTypeID != 1)
            {
                IsChargeItemEnable = false;
                LstVipChargeItem = new List<VipChargeItem>();
            }
            else
                IsChargeItemEnable = true;
        }

        /// <summary>
        /// 点击icon框(加载收费项)
        /// </summary>
        private void SelectItemClickExecute(object parameter)
        {
            // The parameter must be a BsItemControl; SelectBsItemInfo is the item just picked.
            uspBsItemSelectQry bsitem = (parameter as BsItemControl).SelectBsItemInfo;
            // Picking an item already in the list raises its count instead of adding a row;
            // picking the same item twice gives one row with TotalCount 2.
            VipChargeItem item = LstVipChargeItem.Find(t => t.ItemId == bsitem.ID);
            if (item != null)
            {
                item.TotalCount = item.TotalCount + 1;
            }
            else
            {
                BsItem bsitem2 = UtilsLocCache.GetCacheByID<BsItem>(bsitem.ID);
                item = new VipChargeItem();
                item.ItemId = bsitem.ID;
                // With no current plan, VccID keeps its default value.
                if (CurrentVipChargeConfig != null)
                    item.VccID = CurrentVipChargeConfig.ID;
                item.TotalCount = 1;
                item.Price = bsitem2.PriceDiag;
                item.ItemName = bsitem2.Name;
                item.VIPPrice = bsitem2.VIPPrice;

                LstVipChargeItem.Add(item);
            }
            //前台数据
            LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Only active levels are kept, ordered by ID.
            LstVipLevel =
                DBClientService.GetAllList<BsVipLevel>()
                    .Where(t => t.IsActive)
                    .OrderBy(t => t.ID)
                    .ToList<BsVipLevel>();
            // Plans are ordered by level, so the first plan of the lowest level becomes current.
            LstVipChargeConfig = DBClientService.GetAllList<VipChargeConfig>().OrderBy(t=>t.VipLevelID).ToList<VipChargeConfig>();
            // With no plans, CurrentVipChargeConfig is not reset and keeps any earlier value.
            if (LstVipChargeConfig.Count > 0)
                CurrentVipChargeConfig = LstVipChargeConfig.FirstOrDefault();
            // Fills the rows for whichever plan is now current.
            SelectionChange(null);

        }
    }
}
