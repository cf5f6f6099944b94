using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 诊疗（西药处方）：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmNewTreatment
    {
        /// <summary>
        /// 界面加载：过敏史选项，并加载视图模型的基础资料与项目树
        /// </summary>
        private void uControl_LoadedJoin(object sender, RoutedEventArgs e)
        {
            uControl_Loaded(sender, e);
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 保存（视图模型的命令在基础资料加载完成后才创建，未选病人时没有，点击时取用）
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (vm.ButtonSaveModifyCommand != null)
                vm.ButtonSaveModifyCommand.Execute(null);
        }

        /// <summary>
        /// 删除西药：先选中该行所在的西药处方（命令同保存，点击时取用）
        /// </summary>
        private void BtnDeleteWestern_Click(object sender, RoutedEventArgs e)
        {
            object line = (sender as FrameworkElement).Tag;
            vm.WesternHerbIndex = vm.WesternHerbList.ToList().FindIndex(t => t.WestHerbDtl.Contains(line));
            if (vm.ButtonDeleteClickCommand != null)
                vm.ButtonDeleteClickCommand.Execute(line);
        }

        /// <summary>
        /// 打开诊疗套餐
        /// </summary>
        private void BtnTreatmentPackage_Click(object sender, RoutedEventArgs e)
        {
            if (vm.OpenTreatmentPaclageCommand != null)
                vm.OpenTreatmentPaclageCommand.Execute(null);
        }

        /// <summary>
        /// 选择项目类别，列出该类别的收费项目
        /// </summary>
        private void cbItemClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.ComboBoxSelectionChangedCommand.Execute(cbItemClass.SelectedItem);
        }

        /// <summary>
        /// 双击项目，加入处方
        /// </summary>
        private void lbItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lbItems.SelectedItem != null)
                vm.DataGridDoubleClickCommand.Execute(lbItems.SelectedItem);
        }
    }
}
