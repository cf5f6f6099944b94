/*
 * Window for building a treatment package that binds to whatever object the caller passes in.
 * Double-clicking a tree node below level 1 forwards the node to DataGridDoubleClickCommand when
 * that object is a FrmTreatmentViewModelNew; otherwise the double-click does nothing here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;
using AlneDor.Client.OuPatient;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 新建诊疗套餐
    /// </summary>
    public partial class FrmTreatmentPackage : Window
    {
        private FrmTreatmentViewModelNew _vm;

        public FrmTreatmentPackage(object obj)
        {
            InitializeComponent();
            // The caller's object becomes the binding source, so when it is a view model, changes
            // made here act on the caller's own instance rather than on a new one.
            this.DataContext = obj;
        }

        #region 方法

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// 双击树节点
        /// </summary>
        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The type test gates everything: with any other DataContext the double-click falls
            // through unhandled.
            if (this.DataContext is AlneDor.ViewModel.OuPatient.FrmTreatmentViewModelNew)
            {
                var treeView = sender as TreeView;
                if (treeView.SelectedValue != null)
                {
                    // NodeLv is read by reflection; level 1 is skipped, and any other level is
                    // passed on with the event marked handled.
                    var node = treeView.SelectedValue.GetType().GetProperty("NodeLv").GetValue(treeView.SelectedValue, null);

                    //根节点
                    if (node.ToString().Trim() != "1")
                    {
                        e.Handled = true;
                        var vmObj = this.DataContext as AlneDor.ViewModel.OuPatient.FrmTreatmentViewModelNew;
                        vmObj.DataGridDoubleClickCommand.Execute(treeView.SelectedValue);
                    }
                }
            }
        }
    }
}
