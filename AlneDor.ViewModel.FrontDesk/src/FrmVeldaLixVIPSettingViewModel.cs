/*
 * Backs a screen for setting which charge items each VIP level's charge configuration includes.
 * Init loads the active levels and every configuration, selects the first one and calls
 * SelectionChange. SelectionChange fills the visible item list for that configuration and merges
 * its entries into a second, session-wide list, which is what SaveVipChargeConfig sends along with
 * the configurations. Adding or deleting items changes both lists, and each edited list is then
 * reassigned through its setter. A successful save calls Init again, so the screen shows what was
 * stored.
 */
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using System.Collections.Generic;
using AlneDor.Model.Parameter;
using System;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.FrontDesk
{
    public class FrmVeldaLixVIPSettingViewModel : ViewModelBase
    {

        /// <summary>
        /// Items of the current configuration only; it is emptied and rebuilt on each
        /// SelectionChange, so it cannot carry edits between configurations.
        /// </summary>
        public List<VipChargeItem> LstVipChargeItem
        {
            get { return _lstVipChargeItem; }
            set { SetProperty(ref _lstVipChargeItem, value); }
        }

        /// <summary>
        /// Items gathered across every configuration visited since the last Init, saved and unsaved
        /// alike; SaveVipChargeConfig passes this list, not LstVipChargeItem, so an edit missing
        /// here is not saved.
        /// </summary>
        public List<VipChargeItem> LstVipChargeItemAll
        {
            get { return _lstVipChargeItemAll; }
            set { SetProperty(ref _lstVipChargeItemAll, value); }
        }
             
        /// <summary>
        /// Filled by Init ordered by VipLevelID; deletions remove entries here, and
        /// SaveVipChargeConfig passes the whole list.
        /// </summary>
        public List<VipChargeConfig> LstVipChargeConfig
        {
            get { return _lstVipChargeConfig; }
            set { SetProperty(ref _lstVipChargeConfig, value); }
        }

        public List<BsVipLevel> LstVipLevel
        {
            get { return _lstVipLevel; }
            set { SetProperty(ref _lstVipLevel, value); }
        }

        /// <summary>
        /// Selects which configuration the item lists refer to; new items take their VccID and
        /// VipLevelID from it.
        /// </summary>
        private VipChargeConfig _currentVipChargeConfig; 
        public VipChargeConfig CurrentVipChargeConfig
        {
            get { return _currentVipChargeConfig; }
            set { SetProperty(ref _currentVipChargeConfig, value); }
        }

        private List<VipReckoningCharge> _lstVipReckoningCharge;
        public List<VipReckoningCharge> LstVipReckoningCharge
        {
            get { return _lstVipReckoningCharge; }
            set { SetProperty(ref _lstVipReckoningCharge, value); }
        }

       
        /// <summary>
        /// Set only by the event subscription in SubScribeInit.
        /// </summary>
        private VipCard _vipCard;
        public VipCard VipCardInfom
        {
            get { return _vipCard; }
            set { SetProperty(ref _vipCard, value); }
        }

        private bool _isChargeItemEnable;
        public bool IsChargeItemEnable
        {
            get { return _isChargeItemEnable; }
            set { SetProperty(ref _isChargeItemEnable, value); }
        }

        #region 界面绑定Command

        /// <summary>
        /// 选中收费项目
        /// </summary>
        public ICommand SelectItemClickCommand { get; private set; }

        /// <summary>
        /// 配置修改
        /// </summary>
        public ICommand SelectionChangeCommand { get; private set; }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// 按钮命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }

        /// <summary>
        /// 按钮命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand2 { get; private set; }
        /// <summary>
        /// 按钮命令
        /// </summary>
        public ICommand AddItemsCommand { get; private set; }

        /// <summary>
        /// 会员等级设置
        /// </summary>
        public ICommand VipLevelSetCommand { get; private set; }
        #endregion

        #region 声明

        List<VipChargeItem> _lstVipChargeItem = new List<VipChargeItem>();

        List<VipChargeItem> _lstVipChargeItemAll = new List<VipChargeItem>();

        List<VipChargeConfig> _lstVipChargeConfig = new List<VipChargeConfig>();

        List<BsVipLevel> _lstVipLevel = new List<BsVipLevel>();

        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmVeldaLixVIPSettingViewModel(bool exeInit = true)
        {
            // Passing false skips the database load, but the event subscription and commands are
            // still set up.
            if (exeInit == true)
            {
                Init();
            }
            SubScribeInit();

            SelectItemClickCommand = new ViewModelCommand(parameter => SelectItemClickExecute(parameter));
            SelectionChangeCommand = new ViewModelCommand(parameter => SelectionChange(parameter));
            SaveCommand = new ViewModelCommand(parameter => SaveVipChargeConfig());
            ButtonDeleteClickCommand = new ViewModelCommand(parameter => ButtonDeleteClick(parameter));
            ButtonDeleteClickCommand2 = new ViewModelCommand(parameter => ButtonDeleteClick2(parameter));
            AddItemsCommand = new ViewModelCommand(c => AddItemsExecute());
            VipLevelSetCommand = new ViewModelCommand(parameter => VipLevelSetExecute());
        }

        /// <summary>
        /// 设置会员等级
        /// </summary>
        private void VipLevelSetExecute()
        {
            // Opens the level editor modally; a false result from ShowDialog triggers Init, so
            // levels and configurations are reloaded after that dialog closes.
            FrmBasicList frmBasicList = new FrmBasicList("BsVipLevel", "IsActive", new object[] { string.Empty }, "会员等级");
            frmBasicList.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            if (frmBasicList.ShowDialog() == false)
            {
                Init();
            }
        }

        /// <summary>
        /// 订阅事件初始化
        /// </summary>
        private void SubScribeInit()
        {
            // Each VipCard published under this key replaces VipCardInfom, and the latest one
            // published is kept.
            base.EventAggregatorInstance.Subscribe<VipCard>(this, "VIPViewMode-VipCardInfo", (VipCardInfo) =>
            {
                VipCardInfom = VipCardInfo;
            });
        }

        /// <summary>
        /// 批量添加收费项目
        /// </summary>
        private void AddItemsExecute()
        {
            // Nothing is published for a null or empty list, so subscribers to this key only ever
            // receive a non-empty list.
            if (LstVipChargeItem != null && LstVipChargeItem.Count > 0)
            {
                base.EventAggregatorInstance.Publish<List<VipChargeItem>>(LstVipChargeItem, "VIPSetting-LstVipChargeItem");
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void ButtonDeleteClick(object parameter)
        {
            if (parameter is VipChargeConfig)
            {
                VipChargeConfig config = parameter as VipChargeConfig;
                // ID 0 marks a configuration not yet in the database, so it is only dropped from
                // memory and no confirmation is asked.
                if (config.ID == 0)
                {
                    LstVipChargeConfig.Remove(config);
                    LstVipChargeConfig = LstVipChargeConfig.DeepClone() as List<VipChargeConfig>;
                    LstVipChargeItem.Clear();
                }
                else
                {
                    if (FrmMessageBox.ShowDialog("是否确定删除？", "系统提示") == true)
                    {
                        // Deletes the configuration row, then the rows in LstVipChargeItem, which
                        // are assumed to be the items shown for this configuration.
                        DBClientService.DeleteModelByID<VipChargeConfig>(config.ID);
                        DBClientService.Delete(LstVipChargeItem);
                        // Drops this configuration's entries from the session list so a later save
                        // does not write them back.
                        LstVipChargeItemAll.RemoveAll(t => t.VccID == config.ID);
                        LstVipChargeItem.Clear();
                        LstVipChargeConfig.Remove(config);
                        LstVipChargeConfig = LstVipChargeConfig.DeepClone() as List<VipChargeConfig>;
                    }
                    // Reassigned whether or not the user confirmed, so the grid refreshes in both
                    // cases.
                    LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;
                }


            }
        }
        private void ButtonDeleteClick2(object parameter)
        {
            // A parameter that is not a VipChargeItem gives null; Remove then finds nothing and
            // the session list is untouched.
            VipChargeItem item = parameter as VipChargeItem;
            LstVipChargeItem.Remove(item);
            // The full list holds its own copies, so the entry is matched by ID once saved, and by
            // item, configuration and level while unsaved.
            if (item != null)
                LstVipChargeItemAll.RemoveAll(t => item.ID != 0 ? t.ID == item.ID : t.ID == 0 && t.ItemId == item.ItemId && t.VccID == item.VccID && t.VipLevelID == item.VipLevelID);

            // Remove alone does not pass through the setter; reassigning the property does.
            LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;
        }
        /// <summary>
        /// 保存VIP收费配置
        /// </summary>
        private void SaveVipChargeConfig()
        {
            // Sends every configuration and every gathered item in one call; ErrorCode 0 is
            // treated as success.
            ReturnValue returnValue = AlneDor.Config.Service.OuPatient.SaveVipChargeConfig(LstVipChargeConfig, LstVipChargeItemAll);
            if (returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                //重新加载
                Init();
            }
            else
            {
                // On failure Init is not called, so unsaved edits stay in memory and can be saved
                // again.
                FrmMessageRemind.Show("保存失败！");
            }
        }


        /// <summary>
        /// 等级收费项目配置变更
        /// </summary>
        private void SelectionChange(object parameter)
        {
            if (CurrentVipChargeConfig == null)
                return;
            //查询会员等级收费项目
            LstVipChargeItem.Clear();

            // Items are loaded by level alone, so every saved item for that VipLevelID is shown.
            // Name and prices are then filled in from the local item cache.
            List<VipChargeItem> itemList = DBClientService.GetList<VipChargeItem>("VipLevelID = @0 ", CurrentVipChargeConfig.VipLevelID);

            foreach (VipChargeItem vipItem in itemList)
            {
                BsItem bsItem = UtilsLocCache.GetCacheByID<BsItem>(vipItem.ItemId);
                vipItem.Price = bsItem.PriceDiag;
                vipItem.ItemName = bsItem.Name;
                vipItem.VIPPrice = bsItem.VIPPrice;
                LstVipChargeItem.Add(vipItem);
                // Saved items are added to the session list only if no entry with the same ID is
                // already there, so revisiting a configuration does not add them twice.
                if (LstVipChargeItemAll.Where(t => t.ID == vipItem.ID).ToList().Count <= 0)
                    LstVipChargeItemAll.Add(vipItem);
            }
            // Adds back unsaved items (ID 0) picked earlier for this configuration. For example,
            // with configuration ID 5 on level 2, entries with VccID 5, ID 0 and VipLevelID 2
            // reappear after switching away and back.
            List<VipChargeItem> items = LstVipChargeItemAll.Where(t => t.VccID == CurrentVipChargeConfig.ID && t.ID == 0 && t.VipLevelID == CurrentVipChargeConfig.VipLevelID).ToList();
            foreach (VipChargeItem item in items)
            {
                LstVipChargeItem.Add(item);
            }
            LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;
        }

        /// <summary>
        /// 选中执行
        /// </summary>
        private void SelectItemClickExecute(object parameter)
        {
            // Expects the parameter to be a BsItemControl and reads the item the user chose from
            // it.
            uspBsItemSelectQry bsitem = (parameter as BsItemControl).SelectBsItemInfo;
            //先判断结算项目是否重复
            VipChargeItem vcitem = LstVipChargeItem.Find(t => t.ItemId == bsitem.ID);
            if (vcitem != null)
            {
                // Picking an item already in the list raises its count rather than adding a row,
                // so choosing the same item twice gives TotalCount 2.
                vcitem.TotalCount += 1;
                // This expects LstVipChargeItemAll to hold an entry with the same ItemId,
                // configuration and level whenever the visible list does. Both counts are raised
                // so the saved list matches the screen.
                VipChargeItem vcitemAll = LstVipChargeItemAll.Find(t => t.ItemId == bsitem.ID && t.VccID == vcitem.VccID && t.VipLevelID == vcitem.VipLevelID);
                vcitemAll.TotalCount += 1;
            }
            else
            {
                //从缓存加载收费项目信息
                BsItem item = UtilsLocCache.GetCacheByID<BsItem>(bsitem.ID);

                //构建Model，初值化
                vcitem = new VipChargeItem();
                vcitem.ItemId = bsitem.ID;
                // With no current configuration, VccID and VipLevelID keep their default values.
                if (CurrentVipChargeConfig != null)
                {
                    vcitem.VccID = CurrentVipChargeConfig.ID;
                    vcitem.VipLevelID = CurrentVipChargeConfig.VipLevelID;
                }
                vcitem.TotalCount = 1;   //总次数
                vcitem.Price = item.PriceDiag;
                vcitem.ItemName = item.Name;
                vcitem.VIPPrice = item.VIPPrice;

                //添加到列表
                LstVipChargeItem.Add(vcitem);
                // The same new object goes into both lists, so the visible row and the entry to be
                // saved start out identical.
                LstVipChargeItemAll.Add(vcitem);
            }
            // Both lists are reassigned through their setters so the views see the added or
            // increased item.
            LstVipChargeItemAll = LstVipChargeItemAll.DeepClone() as List<VipChargeItem>;
            LstVipChargeItem = LstVipChargeItem.DeepClone() as List<VipChargeItem>;

        }

        /// <summary>
        /// 构建数据初始化
        /// </summary>
        private void Init()
        {
            // Only active levels are offered, ordered by ID.
            LstVipLevel = DBClientService.GetAllList<BsVipLevel>().Where(t => t.IsActive == true).OrderBy(t => t.ID).ToList();

            LstVipChargeConfig = DBClientService.GetAllList<VipChargeConfig>().OrderBy(t => t.VipLevelID).ToList();
            // With no configurations, CurrentVipChargeConfig is not changed here.
            if (LstVipChargeConfig.Count > 0)
            {
                CurrentVipChargeConfig = LstVipChargeConfig.FirstOrDefault();
            }
            //调用选中修改项目
            SelectionChange(null);
        }
    }
}
