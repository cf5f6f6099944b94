using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 预约日历：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmAppointmentCalendar
    {
        /// <summary>
        /// 界面加载：视图模型记下本界面（预约编辑界面加在 LayoutRootContent 中），并读取回收站
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _dataContext.ControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 界面卸载
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _dataContext.ControlUnloadedCommand.Execute(this);
        }

        /// <summary>
        /// 选择日期后（所选日期写回视图模型之后）重读该月前后的预约
        /// </summary>
        private void wCal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_dataContext == null)
                return;
            Dispatcher.BeginInvoke(new Action(() => _dataContext.SelectedDateChangedCommand.Execute(null)), DispatcherPriority.Background);
        }
    }
}
