/*
 * Hosts the charge-info screen on a view model shared through ViewModelManager, and hands that
 * view model callbacks into this control for opening the group picker, refreshing the item list
 * and hiding the price. The constructor hands these delegates over, and the control hands them
 * over again each time it becomes visible, since another screen may have taken them in between.
 * Closing clears the amounts and removes the control from its parent panel. It swaps in empty
 * delegates only where the view model still points at this instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmChargeInfoNew.xaml 的交互逻辑
    /// </summary>
    public partial class FrmChargeInfoNew : UserControl
    {
        #region 属性
        /// <summary>
        /// Shared instance that this control does not own, so values left on it stay visible to any
        /// other screen bound to it.
        /// </summary>
        FrmChargeinfoViewModel vm;

        #endregion

        #region 构造
        
        /// <summary>
        /// 构造
        /// </summary>
        public FrmChargeInfoNew()
        {
            InitializeComponent();
            vm = ViewModelManager.Instance.FrmChargeinfoViewModel;
            vm.ShowGroupSelect = ShowGroupSelect;
            this.DataContext = vm;
            vm.ItemControlRefresh = new Action(BsItemControlRefresh);
            ubsItemId.IsFiltOnlyForSys = true;
            // The other 收费信息 screen shares the view model, so the screen shown takes the callbacks back.
            IsVisibleChanged += (s, e) => { if (IsVisible) { vm.ShowGroupSelect = ShowGroupSelect; vm.ItemControlRefresh = BsItemControlRefresh; vm.PriceVisibility = IsVisibility; } };
        }
        #endregion

        #region 页面事件

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Closing only works when the host is a Panel; under any other parent the button does
            // nothing and the view model is not reset either.
            if (this.Parent is Panel)
            {
                vm.IsOpenGroupSelect = false;
                vm.AfterAmount = null;
                vm.ActualAmount = null;
                vm.BeforeAmount = null;
                vm.PatientArrearsAmount = null;
                // A callback whose Target is another control instance is kept, so closing this
                // copy does not cut off the screen that currently owns the view model; ours are
                // replaced with empty actions rather than null.
                if (vm.ShowGroupSelect != null && vm.ShowGroupSelect.Target == this)
                    vm.ShowGroupSelect = () => { };
                if (vm.ItemControlRefresh != null && vm.ItemControlRefresh.Target == this)
                    vm.ItemControlRefresh = () => { };
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 快捷选择个性化组合
        /// </summary>
        private void ShowGroupSelect()
        {
            // Each call replaces whatever the content area holds with a fresh GroupSelect, so
            // repeated calls do not stack panels.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new GroupSelect());
        }

        /// <summary>
        /// 当点击切换收费组合页面的时候   dgitem中项目名称列会显示：项目名称；组合名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMzFeety_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rabtton = sender as RadioButton;
            // Matched on the button's displayed text, so the switch depends on that exact content;
            // sender must be a RadioButton, otherwise the cast yields null and this line throws.
            if (rabtton.Content.ToString() == "收费组合")
            {//专科收费组合
                dgitem.Columns[0].Header = "组合名称";
                dgitem.Columns[1].Visibility = Visibility.Hidden;
            }
            else
            {
                dgitem.Columns[0].Header = "项目名称";
                dgitem.Columns[1].Visibility = Visibility.Visible;
            }
            dgitem.InvalidateVisual();
        }

        /// <summary>
        /// 单价不显示
        /// </summary>
        private void IsVisibility()
        {
            // Only hides the price element; nothing in this class shows it again once hidden.
            priceVisibility.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 快速刷新
        /// </summary>
        private void BsItemControlRefresh()
        {
            ubsItemId.Refresh();
        }

        #endregion
    }
}
