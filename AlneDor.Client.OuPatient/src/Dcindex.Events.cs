using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 门诊工作首页：界面事件转给视图模型的命令
    /// </summary>
    public partial class Dcindex
    {
        /// <summary>
        /// 界面加载后刷新病人列表并开始定时刷新
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewmodel.LoadCommand.Execute(null);
        }

        /// <summary>
        /// 界面卸载后停止定时刷新
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _viewmodel.UnloadedCommand.Execute(null);
        }

        /// <summary>
        /// 打开模块时移走盖在模块上的查询、我的、随访页面
        /// </summary>
        private void ModuleBoxControl_Click(object sender, RoutedEventArgs e)
        {
            // 模块按钮才算（滚动条的按钮也会冒泡到这里）
            if (e.OriginalSource is Button)
                LayoutRootContent2.Children.Clear();
        }

        /// <summary>
        /// 今日病人检索框：按拼音、五笔、卡号、姓名或手机筛选，清空时重新加载
        /// </summary>
        private void txtOuhos_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewmodel.SearchRegisterPatientListCommand.Execute(txtOuhos.Text);
        }

        /// <summary>
        /// 历史病人检索框：同上，筛选历史病人
        /// </summary>
        private void txtOuhos2_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewmodel.SearchOldRegisterPatientListCommand.Execute(txtOuhos2.Text);
        }

        /// <summary>
        /// 双击病人列表：选中的病人作为当前病人并传给各界面
        /// </summary>
        private void PatientList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _viewmodel.TodayPatientListDoubleClickCommand.Execute((sender as ListBox).SelectedItem);
        }

        /// <summary>
        /// 查询病人检索框回车或双击：按病人ID查找就诊记录，同门诊首页
        /// </summary>
        private void searchPatient_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            _viewmodel.SearchPatientCommand.Execute(new AlneDor.MvvmFrame.Auxiliary.EventInformation<System.EventArgs> { Sender = sender, EventArgs = e });
        }
    }
}
