using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 病历模板与短语：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmRecordSphrase
    {
        /// <summary>
        /// 界面加载后读取模板与短语树
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.FrmRecordSphraseLoadCommand.Execute(null);
        }

        /// <summary>
        /// 选中节点：读取模板或短语
        /// </summary>
        private void tvPhrase_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            vm.TreeViewSelectChangeNodeClickCommand.Execute(tvPhrase.SelectedItem);
        }

        /// <summary>
        /// 选择一级分组：载入二级分组
        /// </summary>
        private void cbGroupMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.GroupMainChangedCommand.Execute(null);
        }

        /// <summary>
        /// 短语行编辑结束：记下所属分组与类别
        /// </summary>
        private void dgContent_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            var content = (KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>)(sender as DataGrid).DataContext;
            vm.DataGridRowEditEndingCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = sender, CommandArgument = content.Key.Name });
        }
    }
}
