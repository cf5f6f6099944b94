using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 会诊模板：界面事件转给视图模型的命令
    /// </summary>
    public partial class ConsultationTemplat
    {
        /// <summary>
        /// 选中的模板作为当前模板
        /// </summary>
        private void itemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (itemList.SelectedItem is TmpOuConsultation)
                (DataContext as ConsultationTempViewModel).CurrentTmpOuConsultation = itemList.SelectedItem as TmpOuConsultation;
        }

        /// <summary>
        /// 离开检索框时按模板名称过滤，检索为空时重新读取（视图模型只在检索文字改了时筛选）
        /// </summary>
        private void txtSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as ConsultationTempViewModel).TextBoxLostFocusCommand.Execute(txtSearch.Text);
        }
    }
}
