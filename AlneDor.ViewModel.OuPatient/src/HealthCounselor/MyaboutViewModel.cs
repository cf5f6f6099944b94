using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient.HealthCounselor
{
    /// <summary>
    /// 我的预约（健康顾问）：所选月份中以本人为顾问、未取消的预约
    /// </summary>
    public class MyaboutViewModel : ViewModelBase
    {
        private DateTime _selectedMonth;
        private List<OuHosInfo> _lstMyAbout = new List<OuHosInfo>();

        public MyaboutViewModel()
        {
            UnLoadedCommand = new ViewModelCommand(p => Cleanup());
            SelectedMonth = DBClientService.GetServerTime().Date;
        }

        /// <summary>所选月份；改变时重取该月的预约</summary>
        public DateTime SelectedMonth
        {
            get { return _selectedMonth; }
            set
            {
                SetProperty(ref _selectedMonth, value);
                LoadMyAbout();
            }
        }

        /// <summary>本人该月的预约（按预约时间）</summary>
        public List<OuHosInfo> LstMyAbout
        {
            get { return _lstMyAbout; }
            set { SetProperty(ref _lstMyAbout, value); }
        }

        /// <summary>界面卸载：取消订阅</summary>
        public ICommand UnLoadedCommand { get; private set; }

        private void LoadMyAbout()
        {
            DateTime first = new DateTime(SelectedMonth.Year, SelectedMonth.Month, 1);
            LstMyAbout = DBClientService.GetList<OuHosInfo>("AdviserID = @0 and IsPreReg and IsCancel = 0 and !IsHide and PRERegTime >= @1 and PRERegTime < @2",
                UserProfiles.UserID, first, first.AddMonths(1)).OrderBy(t => t.PRERegTime).ToList();
        }
    }
}
