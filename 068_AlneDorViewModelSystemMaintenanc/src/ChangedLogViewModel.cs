using System;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 变更日志
    /// </summary>
    public class ChangedLogViewModel : ViewModelBase
    {
        /// <summary>
        /// 返回上一界面（由界面提供）
        /// </summary>
        public Action ReturnPrewWindow { get; set; }
    }
}
