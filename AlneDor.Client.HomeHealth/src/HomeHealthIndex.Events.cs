using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HomeHealth
{
    /// <summary>
    /// 健康顾问首页：界面事件转给视图模型的命令
    /// </summary>
    public partial class HomeHealthIndex
    {
        /// <summary>
        /// 今日病人检索框：按拼音、五笔、卡号、姓名或手机筛选，清空时重新加载
        /// </summary>
        private void txtOuhos_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewmodel.SearchRegisterPatientListCommand.Execute(txtOuhos.Text);
        }

        /// <summary>
        /// 历史病人检索框：清空时重新加载历史病人（视图模型只在检索类型为 1、2 时按文字筛选，本界面的检索类型为 0，不同于门诊工作首页的 1）
        /// </summary>
        private void txtOuhos2_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewmodel.SearchOldRegisterPatientListCommand.Execute(txtOuhos2.Text);
        }

        /// <summary>
        /// 双击病人列表中的病人：该病人作为当前病人并传给各界面（双击空白处不处理）
        /// </summary>
        private void PatientList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item != null) _viewmodel.PatientAssignmentMouseDoubleClickCommand.Execute(item.Content);
        }

        /// <summary>
        /// 查询病人检索框回车或双击：按病人ID查找就诊记录，同门诊工作首页
        /// </summary>
        private void searchPatient_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            _viewmodel.SearchPatientCommand.Execute(new AlneDor.MvvmFrame.Auxiliary.EventInformation<System.EventArgs> { Sender = sender, EventArgs = e });
        }
    }
}
