using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 加工单查询：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmWorkSheetQuery
    {
        /// <summary>
        /// 日期、医生、加工公司改变后查询（加载时两个日期都设好后查询一次）
        /// </summary>
        private void Search_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (dpSendTime.SelectedDate != null && dpEndSendTime.SelectedDate != null)
                Dispatcher.BeginInvoke(new System.Action(() => vm.SearchCommand.Execute(null)));  // 绑定写回之后按新日期查询
        }
    }
}
