/*
 * Provides a stock search view with its own HuStockSearchViewModel per instance, handing it the
 * item input control and the reset and close callbacks before setting the DataContext. When the
 * item input loses focus, the control processes its text first and then passes the event to the
 * view model's lost-focus command. Both date pickers are capped at the time of construction.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor.Config;

namespace AlneDor.Client.HuRmSystem
{
    public partial class Stocksearch : UserControl
    {
        HuStockSearchViewModel huStockSearchViewModel;

        #region 构造函数
        public Stocksearch()
        {
            InitializeComponent();
            huStockSearchViewModel = new HuStockSearchViewModel();
            huStockSearchViewModel.InitItemControl(ubsItemId);
            huStockSearchViewModel.ReSetubsItem = this.ReSetItem;
            huStockSearchViewModel.ReturnPrewWindow = this.ReturnParentWindow;
            this.DataContext = huStockSearchViewModel;
            // Focus is requested once the control has loaded.
            this.Loaded += (s, e) => this.ubsItemId.TextFocus();
            // DisplayDateEnd is fixed once at construction, so the calendars cannot browse past
            // that moment even if the view stays open across days.
            StoreBeginTime.DisplayDateEnd = DateTime.Now;
            StoreEndTime.DisplayDateEnd = DateTime.Now;
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 重置ubsItem
        /// </summary>
        private void ReSetItem()
        {
            ubsItemId.ItemID = 0;
        }

        /// <summary>
        /// 输入全部按键事件
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            if (ubsItemId.SelectBsItemInfo != null)
            {
                // When an item is selected and IsEnter is false, focus is put back on the text
                // part of the input.
                if (this.ubsItemId.IsEnter)
                    return;
                ubsItemId.TextFocus();
            }
        }
        /// <summary>
        /// 输入全部失去焦点事件
        /// </summary>
        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            ubsItemId.TextChanged();
            // TextChanged runs before the command, which receives the control and the event args
            // wrapped in EventInformation.
            huStockSearchViewModel.BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }
    }
}
