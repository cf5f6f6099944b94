/*
 * Physical check package maintenance screen. The constructor binds it to a fresh
 * FrmPhysicalPackageViewModel, and the back handler detaches it from its parent Panel to close it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Model.Custom;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 物理检查包维护
    /// </summary>
    public partial class FrmPhysicalPackage : UserControl
    {
        #region 成员变量
        /// <summary>
        /// Held here as well as set as DataContext, so both refer to one view model for the
        /// control's lifetime.
        /// </summary>
        private FrmPhysicalPackageViewModel _viewModel;
        #endregion

        #region 构造方法
        public FrmPhysicalPackage()
        {
            InitializeComponent();
            _viewModel = new FrmPhysicalPackageViewModel();
            this.DataContext = _viewModel;
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 返回点击事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the parent is not a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
