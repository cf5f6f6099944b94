/*
 * Inspection result panel whose event handlers only forward to commands on the shared
 * FrmInputResultViewModel; the view model does the loading and filtering. The control removes
 * itself from its parent panel when closed.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 检查
    /// </summary>
    public partial class Inspection : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Inspection()
        {
            InitializeComponent();
            // The shared instance means state entered here persists in the view model after the
            // panel closes.
            this.DataContext = ViewModelManager.Instance.FrmInputResultViewModel;
        }
        #endregion
        #region 事件
        /// <summary>
        /// The as cast returns null if DataContext is later set to another type, and every handler
        /// below would then throw.
        /// </summary>
        private FrmInputResultViewModel Vm { get { return DataContext as FrmInputResultViewModel; } }

        /// <summary>
        /// The control itself is passed to the load command as its parameter.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) { Vm.UCLoadedCommand.Execute(this); }

        /// <summary>
        /// 选分检地点，读取该地点的项目
        /// </summary>
        private void cboTjLocation_SelectionChanged(object sender, SelectionChangedEventArgs e) { Vm.BCBTjLocationSelectionChangedCommand.Execute(null); }

        /// <summary>
        /// 选组合项目（空行为全部），列出其明细；没有页签，页签序号为 0
        /// </summary>
        private void cboTjItem_SelectionChanged(object sender, SelectionChangedEventArgs e) { Vm.CmbTjItemSelectCommand.Execute(0); }

        /// <summary>
        /// The selected row is passed as it stands, which is null when the selection is cleared.
        /// </summary>
        private void dgTjItemRecord_SelectionChanged(object sender, SelectionChangedEventArgs e) { Vm.ItemLstSelectionChangedCommand.Execute((sender as DataGrid).SelectedItem); }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Removal works only when the direct parent is a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
