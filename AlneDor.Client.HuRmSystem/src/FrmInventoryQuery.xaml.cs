/*
 * Hosts the inventory query screen: the constructor builds its view model, hands it the item
 * selector control and a callback that clears the chosen item, and makes it the data context so
 * bindings drive the query. Item selector events are forwarded to the view model, and the Return
 * button detaches the control only when its host is a panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.MvvmFrame.Auxiliary;
using Microsoft.Win32;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model.Custom;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库存查询前台类
    /// </summary>
    public partial class FrmInventoryQuery : UserControl
    {
        FrmInventoryQueryViewModel frmInventoryQueryViewModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmInventoryQuery()
        {
            this.InitializeComponent();
            frmInventoryQueryViewModel = new FrmInventoryQueryViewModel();
            // Runs after InitializeComponent, so the named item selector already exists when the
            // view model takes it.
            frmInventoryQueryViewModel.InitItemControl(ubsItemId);
            // The view model calls this back to clear the selector, which sets ItemID to 0.
            frmInventoryQueryViewModel.ReSetubsItem = ReSetItem;
            this.DataContext = frmInventoryQueryViewModel;
            // Focus is requested once the control has loaded.
            this.Loaded += (s, e) => ubsItemId.TextFocus();
            // Both date pickers stop showing days after the moment the control was built; the
            // limit is fixed at construction and not refreshed later.
            StoreBeginTime.DisplayDateEnd = DateTime.Now;
            StoreEndTime.DisplayDateEnd = DateTime.Now;
        }
        /// <summary>
        /// 返回按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Only a Panel host is handled; with any other parent the button does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ReSetItem()
        {
            ubsItemId.ItemID = 0;
        }

        private void ItemId_KeyDownEvent(object sender, EventArgs e)
        {
            if (ubsItemId.SelectBsItemInfo != null)
            {
                // When the selector reports IsEnter, focus stays where it is; otherwise it goes
                // back to the selector text.
                if (ubsItemId.IsEnter) return;
                ubsItemId.TextFocus();
            }
        }

        private void ItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // TextChanged runs before the command, so the selector's own text handling happens
            // first; the command then receives the selector as Sender together with the original
            // event arguments.
            ubsItemId.TextChanged();
            frmInventoryQueryViewModel.BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }

    }
}
