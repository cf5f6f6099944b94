/*
 * Query screen that hands its item search box to FrmLogQueryViewModel, lets the view model clear
 * that box through a callback, and uses the same view model as DataContext. The back button
 * removes the view from its parent Panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base.BaseControl;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库房出库查询
    /// </summary>
    public partial class FrmLogQuery : UserControl
    {
        private FrmLogQueryViewModel frmLogQueryViewModel = new FrmLogQueryViewModel(); 
        
        public FrmLogQuery()
        {
            InitializeComponent();
            frmLogQueryViewModel.ReSetubsItem = this.ReSetItem;
            frmLogQueryViewModel.InitItemControl(this.ubsItemId);

            this.DataContext = frmLogQueryViewModel;
        }

        /// <summary>
        /// 重置搜索框
        /// </summary>
        private void ReSetItem()
        {
            // Called by the view model through ReSetubsItem; puts the search box's item ID back to
            // 0.
            this.ubsItemId.ItemID = 0;
        }

        private void btnGoBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 回车
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            // Nothing happens while no item is selected; with a selection the text box regains
            // focus unless IsEnter is set.
            if (this.ubsItemId.SelectBsItemInfo != null)
            {
                if (this.ubsItemId.IsEnter)
                {
                    return;
                }
                this.ubsItemId.TextFocus();
            }
        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // TextChanged runs on the control before the view model's lost-focus command, which
            // receives the search box and the original event args wrapped in an EventInformation.
            this.ubsItemId.TextChanged();
            (DataContext as FrmLogQueryViewModel).BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }
    }
}
