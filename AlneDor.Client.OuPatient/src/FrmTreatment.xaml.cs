/*
 * Code-behind for another treatment-order screen on FrmTreatmentViewModelNew, here with ItemsGenre
 * 1. It shows the duration or the location field depending on the selected tab, passes tree nodes
 * below level 1 to DataGridDoubleClickCommand, and sets the history and allergy picker filters
 * each time the control loads. The back button releases the view model and removes the control
 * from its parent panel, with no unsaved-change check.
 */
using System;
using System.Collections.Generic;
using Telemedicine.Core;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;
using AlneDor.WebInterface;
using AlneDor.Model.Client;
using System.Windows.Controls;
using AlneDor.Config.Common;
using System.Windows.Input;
using AlneDor.Client.Reports;
using AlneDor.Config;
using AlneDor.Config.Service;
using System.Windows;
using System.Data;
using AlneDor.Model.Custom;
using System.Reflection;
using System.Printing;
using Microsoft.Reporting.WinForms;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 开立诊疗医嘱
    /// </summary>
    public partial class FrmTreatment : UserControl
    {
        FrmTreatmentViewModelNew vm;
        public FrmTreatment()
        {
            InitializeComponent();
            vm = new FrmTreatmentViewModelNew(1);
            this.DataContext = vm;

            vm.ItemsGenre = 1;
            // Wired here rather than in markup, so the filters are set on every load; repeated
            // loads assign the same values again.
            this.Loaded += (sender, e) => uControl_Loaded(sender, e);
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                // Releases the view model before leaving; when the parent is not a Panel, the
                // click does nothing.
                vm.UserControlUnLoadedExecute();
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 切换诊疗项目类型
        /// </summary>
        private void tcGenre_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so selectors nested inside the tabs also raise it;
            // checking Source keeps only changes that come from a TabControl.
            if (e.Source is TabControl)
            {
                int tcSelectIndex = (sender as TabControl).SelectedIndex;
                // Tab 1 shows only dtDuration, tab 2 shows only tjLocName, and any other tab hides
                // both.
                if (tcSelectIndex == 1)
                {
                    dtDuration.Visibility = Visibility.Visible;
                    tjLocName.Visibility = Visibility.Collapsed;
                }
                else if (tcSelectIndex == 2)
                {
                    dtDuration.Visibility = Visibility.Collapsed;
                    tjLocName.Visibility = Visibility.Visible;
                }
                else
                {
                    dtDuration.Visibility = Visibility.Collapsed;
                    tjLocName.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 双击树节点
        /// </summary>
        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is AlneDor.ViewModel.OuPatient.FrmTreatmentViewModelNew)
            {
                var treeView = sender as TreeView;
                if (treeView.SelectedValue == null)
                    return;
                // NodeLv is read by reflection; level 1 is ignored, and other levels go to the
                // view model with the event marked handled.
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

        /// <summary>
        /// 重置过敏史过滤条件
        /// </summary>
        void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Both pickers use the same positional filter and differ only in the UseType value
            // passed as @0.
            this.MscPersonHistory.Where = "UseType = @0";
            this.MscPersonHistory.WhereArgs = new object[] { "以往史" };
            this.MscSensitive.Where = "UseType = @0";
            this.MscSensitive.WhereArgs = new object[] { "过敏史" };
        }
    }
}
