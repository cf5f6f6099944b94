using System.Windows;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 护士预约日历：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmAppointmentCalendarForNurse
    {
        /// <summary>
        /// 界面加载：视图模型记下本界面（预约编辑界面加在 LayoutRootContent 中），并读取今天的预约
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _dataContext.ControlLoadedCommand.Execute(this);
            _dataContext.SearchBookingByTimeCommand.Execute(null);
        }

        /// <summary>
        /// 界面卸载
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _dataContext.ControlUnloadedCommand.Execute(this);
        }
    }
}
