/*
 * Hosts the charge-information screen, bound to a view model shared through ViewModelManager
 * rather than created for each instance. Through delegates handed over here, the view model
 * triggers two view actions: showing a fresh GroupSelect in LayoutRootContent and collapsing the
 * priceVisibility element. The view itself switches the item grid between combination and
 * single-item columns, forwards double clicks on deeper tree nodes to the view model's command,
 * and shows tjLocName only on the second tab.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using AlneDor.Client.Treatment;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// frmChargeInfo.xaml 的交互逻辑
    /// </summary>
    public partial class FrmChargeInfo : UserControl
    {
        #region --字段--

        /// <summary>
        /// Same instance as ViewModelManager.Instance.FrmChargeinfoViewModel, so any state set
        /// through it outlives this control.
        /// </summary>
        private FrmChargeinfoViewModel vm;

        #endregion

        #region --构造函数--

        public FrmChargeInfo()
        {
            InitializeComponent();
            this.vm = AlneDor.ViewModel.Treatment.ViewModelManager.Instance.FrmChargeinfoViewModel;
            vm.ShowGroupSelect=ShowGroupSelect;
            this.DataContext = this.vm;
            // Paired with IsOpened = false in BtnBack_Click.
            vm.IsOpened = true;
            // The view model decides when to call this. The call collapses the price area, and
            // nothing here shows it again.
            vm.PriceVisibility = IsVisibility;
            // The other 收费信息 screen shares the view model, so the screen shown takes the callbacks back.
            IsVisibleChanged += (s, e) => { if (IsVisible) { vm.ShowGroupSelect = ShowGroupSelect; vm.PriceVisibility = IsVisibility; } };
        }

        #endregion

        #region--事件--

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)  //是Panel表示该控件已经打开，则关闭
            {
                // Amounts, the patient's debt and the open flags are cleared before removal; otherwise the
                // shared view model would show them on the next opening. The patient stays, as on 收费信息:
                // the shared view model takes a patient only when one is picked.
                vm.IsOpenGroupSelect = false;
                vm.IsOpened = false;
                vm.AfterAmount = null;
                vm.ActualAmount = null;
                vm.BeforeAmount = null;
                vm.PatientArrearsAmount = null;
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void dgCharegInfo_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            TextBox textBox = e.EditingElement as TextBox;
        }
        /// <summary>
        /// 套餐挑选图标点击事件
        /// </summary>
        void ShowGroupSelect()
        {
            // Clearing first keeps at most one GroupSelect in the content area, however often the
            // view model calls this.
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new GroupSelect());
        }
        #endregion

        /// <summary>
        /// 切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMzFeety_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rbt = sender as RadioButton;
            // Matched on the button's text: only "收费组合" switches to combination mode, where the
            // second column is hidden. Any other radio button restores item mode.
            if (rbt.Content.ToString() == "收费组合")
            {
                this.dgitem.Columns[0].Header = "组合名称";
                this.dgitem.Columns[1].Visibility = Visibility.Collapsed;
                
            }
            else{
                this.dgitem.Columns[0].Header = "项目名称";
                this.dgitem.Columns[1].Visibility = Visibility.Visible;
            }
            this.dgitem.InvalidateVisual();
        }

        private void rbtCharging_Click(object sender, RoutedEventArgs e)
        {

        }

        private void rbtCombination_Click(object sender, RoutedEventArgs e)
        {

        }

        private void IsVisibility()
        {
            this.priceVisibility.Visibility = Visibility.Collapsed;
        }

        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is FrmChargeinfoViewModel)
            {
                TreeView treeView = sender as TreeView;
                // The selected item's type must expose a NodeLv property, which is read by
                // reflection. Level "1" nodes, compared after trimming, are left unhandled and
                // reach no command.
                if (treeView.SelectedValue != null && treeView.SelectedValue.GetType().GetProperty("NodeLv").GetValue(treeView.SelectedValue, null).ToString().Trim() != "1")
                {
                    e.Handled = true;
                    ((FrmChargeinfoViewModel)DataContext).DataGridDoubleClickCommand.Execute(treeView.SelectedValue);
                }
            }
        }

        private void tcGenre_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors inside the tabs, so only events
            // raised by a TabControl itself are acted on.
            if (e.Source is TabControl)
            {
                int selectIndex = (sender as TabControl).SelectedIndex;
                // Index 1 is the second tab; every other tab hides tjLocName.
                if (selectIndex == 1)
                    tjLocName.Visibility = Visibility.Visible;
                else
                    tjLocName.Visibility = Visibility.Collapsed;
            }
        }
    }
}
