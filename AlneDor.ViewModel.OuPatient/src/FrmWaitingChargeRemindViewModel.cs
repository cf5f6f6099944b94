using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 待收费提醒：本诊所今天已就诊、尚有未收费项目的病人
    /// </summary>
    public class FrmWaitingChargeRemindViewModel : ViewModelBase
    {
        private static FrmWaitingChargeRemindViewModel _instance;
        private static readonly object _lock = new object();
        private List<OuHosInfo> _lstWaitingCharge = new List<OuHosInfo>();

        private FrmWaitingChargeRemindViewModel()
        {
        }

        /// <summary>
        /// 共用的一份；每次取用时重取待收费的病人
        /// </summary>
        public static FrmWaitingChargeRemindViewModel GetInstance()
        {
            lock (_lock)
            {
                if (_instance == null)
                    _instance = new FrmWaitingChargeRemindViewModel();
            }
            _instance.Refresh();
            return _instance;
        }

        /// <summary>由界面提供：关闭提醒窗口</summary>
        public Action CloseThisWindowAction { get; set; }

        /// <summary>待收费的就诊</summary>
        public List<OuHosInfo> LstWaitingCharge
        {
            get { return _lstWaitingCharge; }
            set { SetProperty(ref _lstWaitingCharge, value); }
        }

        /// <summary>
        /// 重取：今天本诊所未退号、未取消的就诊中，还有未收费明细的
        /// </summary>
        public void Refresh()
        {
            DateTime today = DBClientService.GetServerTime().Date;
            List<OuHosInfo> visits = DBClientService.GetList<OuHosInfo>("RegDept = @0 and IsCancel = 0 and !IsHide and RegTime >= @1 and RegTime < @2",
                UserProfiles.LocationID, today, today.AddDays(1));
            LstWaitingCharge = visits.Where(t => OuCharge.GetSaveLstOuInvoiceDtl(t.ID).Count > 0).OrderBy(t => t.RegTime).ToList();
        }
    }
}
