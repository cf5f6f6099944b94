/*
 * Backs the window that adds or edits one home-health order. The constructor keeps the order it
 * was given as a snapshot and binds the result of its DeepClone as CurrentOrderInfo, and IsModify
 * compares the two. Choosing a province or region fills the next level's list on a background task
 * while IsBusy is raised. Save marks the order active and sends it to the service; on success the
 * snapshot is taken again from the edited order. Unloading publishes the topic name that the order
 * list view model subscribes to for reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using System.Threading.Tasks;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;

namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// 描述：订单添加
    /// 日期：2021/10/26
    /// </summary>
    public sealed class FrmOrderManageAddViewModel : ViewModelBase
    {
        #region 字段

        /// <summary>
        /// The order bound to the form. Search sets its Mobile and SexName directly and then
        /// reassigns it; LoadData and Refresh replace it.
        /// </summary>
        private OuOrderInfo _currentOrderInfo;
        private List<BsAreaRegion> _regionList;
        private List<BsArea> _areaList;
        private bool _isBusy;

        #endregion

        #region 构造函数

        /// <summary>
        /// 描述：构造函数
        /// </summary>
        public FrmOrderManageAddViewModel(OuOrderInfo orderInfo)
        {
            InitControl();
            // The snapshot must be stored before LoadData, which reads it. With a null argument
            // CurrentOrderInfo stays null until Refresh creates a blank order.
            g_oldOrderInfo = orderInfo;
            LoadData();
        }

        #endregion

        #region 初始化方法

        /// <summary>
        /// 描述：初始化交互命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            RefreshCommand = new ViewModelCommand(obj => Refresh());
            SearchPatientCommand = new ViewModelCommand(obj => Search());
            ProvinceSelectionCommand = new ViewModelCommand(obj => SetRegion());
            RegionSelectionCommand = new ViewModelCommand(obj => SetArea());
            UnloadedCommand = new ViewModelCommand(obj => Unloaded());
        }

        /// <summary>
        /// 描述：initial method.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
        }

        /// <summary>
        /// 描述：初始化加载方法.
        /// </summary>
        protected override void LoadData()
        {
            if (g_oldOrderInfo != null)
            {
                // The snapshot and the bound order are held in separate fields, so IsModify has a
                // baseline to compare the form against.
                CurrentOrderInfo = g_oldOrderInfo.DeepClone() as OuOrderInfo;/*克隆对象*/

            }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 描述：查询患者信息
        /// 日期：2021/10/26
        /// </summary>
        protected override void Search()
        {
            //查询就诊人是否有效
            var pat = Service.DBClientService.GetModelByID<BsPatient>(CurrentOrderInfo.PatId);
            // A patient who is missing, inactive or hidden is refused and no fields are copied.
            if (pat == null || !pat.IsActive || pat.IsHide)
            {
                FrmMessageRemind.Show("该客人已被删除，无法调阅");
                return;
            }
            // Only the phone and the sex display name come from the patient record; every other
            // order field keeps what was entered.
            CurrentOrderInfo.Mobile = pat.MobileOrPhone;
            CurrentOrderInfo.SexName = Common.GetSex(pat.Sex);
            // The order raises no change notice itself, so it is set again to show the new values.
            var order = CurrentOrderInfo;
            CurrentOrderInfo = null;
            CurrentOrderInfo = order;
        }

        /// <summary>
        /// 描述：刷新
        /// 日期：2021/10/26
        /// </summary>
        protected override void Refresh()
        {
            // A blank order dated today, with its time part zero, replaces the form.
            // g_oldOrderInfo is not touched, so IsModify afterwards compares the blank order
            // against the earlier snapshot.
            CurrentOrderInfo = new OuOrderInfo { ServiceTime = DateTime.Today };
        }

        /// <summary>
        /// 描述：信息验证
        /// </summary>
        protected override bool CheckValidate()
        {
            // Zero in any of the four fields counts as not chosen. Example: OrderStart 2,
            // OrderLive 1, PayWay 0, PayStart 3 fails on PayWay, shows the reminder and returns
            // false.
            if (CurrentOrderInfo.OrderStart == 0 || CurrentOrderInfo.OrderLive == 0 ||
                CurrentOrderInfo.PayWay == 0 || CurrentOrderInfo.PayStart == 0)
            {
                FrmMessageRemind.Show(string.Format("红色代表必填项，请正确填写信息"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 描述：保存
        /// 日期：2021/10/26
        /// </summary>
        protected override bool Save()
        {
            // The flag is set on every save, so saving through this form makes an order active
            // again; the list's revoke action saves the same order with false.
            CurrentOrderInfo.IsActive = true;
            var retDs = Service.ServicesHomeHealth.SaveOrderInfo(CurrentOrderInfo);
            // The message for the returned code is shown on success and on failure; only code 1
            // counts as success.
            FrmMessageRemind.Show(Errors.GetErrorMessage(retDs.ErrorCode));
            if (retDs.ErrorCode != 1)
            {
                return false;
            }
            // A fresh snapshot after a successful save makes IsModify report no change until the
            // form is edited again. On failure the old snapshot stays.
            g_oldOrderInfo = CurrentOrderInfo.DeepClone() as OuOrderInfo;
            return true;
        }

        /// <summary>
        /// 描述：刷新列表数据
        /// </summary>
        private void Unloaded()
        {
            // The list view model subscribes to this topic name and reloads its orders. The
            // payload is an empty string.
            EventAggregatorInstance.Publish<string>("", "FrmOrderManageAddViewModel-刷新列表");
        }

        /// <summary>
        /// 描述：是否修改过
        /// 日期：2021/10/26
        /// </summary>
        public override bool IsModify()
        {
            // Compares the bound order with the snapshot taken at load or at the last successful
            // save.
            return Common.InfoIsChange(CurrentOrderInfo, g_oldOrderInfo);
        }

        #endregion

        #region 辅助方法
        //获取二级菜单
        private void SetRegion()
        {
            // The lookup runs off the calling thread. IsBusy is set inside the task, and the
            // continuation clears it after success or an exception alike, because ContinueWith
            // runs on any completion.
            Task.Factory.StartNew(() =>
            {
                IsBusy = true;
                // Regions are filtered by the province chosen on the order. AreaList is not
                // cleared here, so it keeps the areas of the previously chosen region until
                // SetArea runs.
                var data = Service.DBClientService.GetList<BsAreaRegion>("ProvId=@0", CurrentOrderInfo.ProvinceId);
                RegionList = data;
            }).ContinueWith(newTask =>
            {
                IsBusy = false;
            });
        }
        //获取三级菜单
        private void SetArea()
        {
            Task.Factory.StartNew(() =>
            {
                IsBusy = true;
                // Same pattern one level down: areas are filtered by the order's RegionId.
                var data = Service.DBClientService.GetList<BsArea>("RegionId=@0", CurrentOrderInfo.RegionId);
                AreaList = data;
            }).ContinueWith(newTask =>
            {
                IsBusy = false;
            });
        }
        #endregion

        #region 属性

        /// <summary>
        /// Runs Search, which fills the phone and sex from the patient whose ID is on the order.
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }

        /// <summary>
        /// 描述：省级选择命令
        /// 日期：2021/10/26
        /// </summary>
        public ICommand ProvinceSelectionCommand { get; private set; }

        /// <summary>
        /// 描述：二级选择命令
        /// 日期：2021/10/26
        /// </summary>
        public ICommand RegionSelectionCommand { get; private set; }


        /// <summary>
        /// 描述：窗口关闭命令
        /// 日期：2021/10/26
        /// </summary>
        public ICommand UnloadedCommand { get; private set; }

        /// <summary>
        /// 描述：订单
        /// 日期：2021/10/26
        /// </summary>
        public OuOrderInfo CurrentOrderInfo
        {
            get { return _currentOrderInfo; }
            set
            {
                SetProperty(ref _currentOrderInfo, value);
            }
        }

        /// <summary>
        /// 描述：二级菜单属性
        /// </summary>
        public List<BsAreaRegion> RegionList
        {
            get { return _regionList; }
            set { SetProperty(ref _regionList, value); }
        }

        /// <summary>
        /// 描述：三级菜单属性
        /// </summary>
        public List<BsArea> AreaList
        {
            get
            { return _areaList; }

            set { SetProperty(ref _areaList, value); }
        }

        /// <summary>
        /// 描述：工作状态
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        #endregion

        #region 全局变量
        /// <summary>
        /// Snapshot of the order as loaded or last saved. It is null when the window opened with no
        /// order and stays null until a Save succeeds.
        /// </summary>
        private OuOrderInfo g_oldOrderInfo;
        #endregion
    }
}
