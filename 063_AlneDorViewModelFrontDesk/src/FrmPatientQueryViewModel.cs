using System;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 客人查询
    /// </summary>
    public class FrmPatientQueryViewModel : ViewModelBase
    {
        private DateTime _searchSendTime;
        private DateTime _searchEndSendTime;

        /// <summary>
        /// 构造函数：查询时间默认为服务器当前时间
        /// </summary>
        public FrmPatientQueryViewModel()
        {
            InitCommand();
            _searchSendTime = DBClientService.GetServerTime();
            _searchEndSendTime = _searchSendTime;
        }

        /// <summary>
        /// 查询开始时间
        /// </summary>
        public DateTime SearchSendTime
        {
            get { return _searchSendTime; }
            set { SetProperty(ref _searchSendTime, value); }
        }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime SearchEndSendTime
        {
            get { return _searchEndSendTime; }
            set { SetProperty(ref _searchEndSendTime, value); }
        }

        /// <summary>
        /// 导出列表（参数为要导出的DataGrid）
        /// </summary>
        protected override void Export(object parameter)
        {
            DataGridExport.ExportDataGrid(parameter, "客人查询");
        }
    }
}
