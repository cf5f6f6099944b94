using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using SystemMaintenanceService = AlneDor.Config.Service.SystemMaintenance;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 变更日志
    /// </summary>
    public class ChangedLogViewModel : ViewModelBase
    {
        private List<string> _lstTableDesc;
        private string _tableDesc;
        private List<LogFieldChanged> _lstChangedLog;

        public ChangedLogViewModel()
        {
            BeginTime = DateTime.Today;
            EndTime = DateTime.Today;
            LstTableDesc = SystemMaintenanceService.GetTableDescList();
            Search();
        }

        /// <summary>
        /// 日志中的功能模块
        /// </summary>
        public List<string> LstTableDesc
        {
            get { return _lstTableDesc; }
            set { SetProperty(ref _lstTableDesc, value); }
        }

        /// <summary>
        /// 所选功能模块（空为全部）
        /// </summary>
        public string TableDesc
        {
            get { return _tableDesc; }
            set { SetProperty(ref _tableDesc, value); }
        }

        /// <summary>
        /// 变更日志
        /// </summary>
        public List<LogFieldChanged> LstChangedLog
        {
            get { return _lstChangedLog; }
            set { SetProperty(ref _lstChangedLog, value); }
        }

        protected override void Search()
        {
            LstChangedLog = SystemMaintenanceService.SearchChangedLogListByCondition(new uspChangedLogSearchCondition { TableDesc = TableDesc, BeginDate = BeginTime, EndDate = EndTime });
        }

        /// <summary>
        /// 返回上一界面（由界面提供）
        /// </summary>
        public Action ReturnPrewWindow { get; set; }
    }
}
