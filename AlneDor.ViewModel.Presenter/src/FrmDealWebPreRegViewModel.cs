using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 处理网络预约挂号：待处理的与某段时间内已处理的网络预约，标记已处理，取消或拒绝
    /// </summary>
    public class FrmDealWebPreRegViewModel : ViewModelBase
    {
        private List<OuWebPreReg> _lstWebPreReg;
        private List<OuWebPreReg> _lstDealWebPreReg;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmDealWebPreRegViewModel()
        {
            InitCommand();
            MarkWebPreRegCommand = new ViewModelCommand(parameter => MarkWebPreReg(parameter as OuWebPreReg));
            // 确认预约挂号保存后刷新
            EventAggregatorInstance.Subscribe<string>(this, "FrmDealWebPreRegViewModel-刷新", s =>
            {
                Refresh();
                Search();
            });
            DateTime today = DBClientService.GetServerTime().Date;
            BeginTime = today;
            EndTime = today;
            Refresh();
            Search();
        }

        #region 属性

        /// <summary>
        /// 待处理的网络预约
        /// </summary>
        public List<OuWebPreReg> LstWebPreReg
        {
            get { return _lstWebPreReg; }
            set { SetProperty(ref _lstWebPreReg, value); }
        }

        /// <summary>
        /// 已处理的网络预约（预约日期在查询范围内）
        /// </summary>
        public List<OuWebPreReg> LstDealWebPreReg
        {
            get { return _lstDealWebPreReg; }
            set { SetProperty(ref _lstDealWebPreReg, value); }
        }

        /// <summary>
        /// 标记为已处理（参数为网络预约）
        /// </summary>
        public ICommand MarkWebPreRegCommand { get; private set; }

        #endregion

        #region 方法

        /// <summary>
        /// 刷新待处理的网络预约
        /// </summary>
        protected override void Refresh()
        {
            LstWebPreReg = DBClientService.GetList<OuWebPreReg>("Status == @0", 0).OrderBy(t => t.PreRegTime).ToList();
        }

        /// <summary>
        /// 查询已处理的网络预约
        /// </summary>
        protected override void Search()
        {
            LstDealWebPreReg = DBClientService.GetList<OuWebPreReg>("Status != @0 and PreRegTime >= @1 and PreRegTime < @2", 0, BeginTime.Date, EndTime.Date.AddDays(1))
                .OrderBy(t => t.PreRegTime).ToList();
        }

        /// <summary>
        /// 标记为已处理（不挂号）
        /// </summary>
        private void MarkWebPreReg(OuWebPreReg item)
        {
            if (item == null)
                return;
            item.Status = 2;
            DBClientService.Update(item);
            Refresh();
            Search();
        }

        /// <summary>
        /// 取消待处理的预约（mode 为 0）或拒绝已确认的预约（mode 为 1，同时取消其挂号；已挂号的不能拒绝，同预约日历的取消预约；已就诊或已收费的也不能）
        /// </summary>
        public void CancelWebPreReg(OuWebPreReg item, int mode, string reason)
        {
            if (item == null)
                return;
            OuHosInfo hosInfo = mode == 1 && item.MzRegId != 0 ? DBClientService.GetModelByID<OuHosInfo>(item.MzRegId) : null;
            if (hosInfo != null && (hosInfo.RegTime != DateTime.MinValue || hosInfo.DiagnDept != 0 || hosInfo.IsCharge))
            {
                FrmMessageRemind.Show("该病人已挂号不允许拒绝！", "系统提示");
                return;
            }
            item.Status = mode == 0 ? 3 : 4;
            item.CancelReason = reason;
            DBClientService.Update(item);
            if (hosInfo != null)
            {
                hosInfo.IsCancel = 1;
                DBClientService.Update(hosInfo);
            }
            Refresh();
            Search();
        }

        #endregion
    }
}
