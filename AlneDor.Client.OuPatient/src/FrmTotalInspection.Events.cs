using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 总检：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTotalInspection
    {
        /// <summary>
        /// 界面加载后读取当前病人的科室小结
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmTotalInspectionViewModel).UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 选择项目分类，列出该分类的总检建议
        /// </summary>
        private void cbItemClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbItemClass.SelectedValue != null)
                (DataContext as FrmTotalInspectionViewModel).ItemClassFilterClickCommand.Execute(cbItemClass.SelectedValue);
        }

        /// <summary>
        /// 双击总检建议，加入总检疾病
        /// </summary>
        private void lbTjSuggestion_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as FrmTotalInspectionViewModel).TjSuggestionDoubleClickCommand.Execute(lbTjSuggestion.SelectedItem);
        }
    }
}
