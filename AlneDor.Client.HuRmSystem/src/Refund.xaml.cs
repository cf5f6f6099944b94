/*
 * Runs a refund entry form whose TKViewModel does the data work, while this code-behind only moves
 * keyboard focus and closes the view. The constructor gives the view model callbacks, so it can
 * ask for focus changes or removal without touching the controls. Focus runs in a loop: item
 * picker, quantity box, memo, then back to the item picker with its ItemID cleared. Closing the
 * house dropdown also returns focus to the item picker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;


namespace AlneDor.Client.HuRmSystem
{
    public partial class Refund : UserControl
    {
        #region 构造函数
        public Refund()
        {
            InitializeComponent();
            // Each Refund creates its own view model, unlike OutBound, which reuses a shared
            // instance.
            TKViewModel _tkViewModel = new TKViewModel();
            _tkViewModel.ReturnPrewWindow = new Action(ReturnParentWindow);
            _tkViewModel.SetFocus = new Action(SetFocusOn);
            _tkViewModel.AddSetFocus = new Action(AddFocus);
            _tkViewModel.SetDrugNumFocus = new Action(SetDrugNumFocusOn);
            _tkViewModel.SetHouseFocus = new Action(SetHouseFocusOn);
            _tkViewModel.InitItemControl(ubsItemId);//初始化物品控件
            this.DataContext = _tkViewModel;
        }
        #endregion



        void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }

        void SetDrugNumFocusOn()
        {
            txtDrugNum.Focus();
            txtDrugNum.SelectAll();
        }

        void AddFocus()
        {
            cboRoom.Focus();
        }

        void SetHouseFocusOn()
        {
            cboHouse.Focus();
            cboHouse.IsDropDownOpen = true;
        }

        /// <summary>
        /// Removal only happens when the host is a Panel; under any other parent the call does
        /// nothing.
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                txtMemo.Focus();
                txtMemo.SelectAll();
            }
        }

        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets through only the top-row digits D0–D9 and the keypad digits NumPad0–NumPad9,
            // relying on each range being contiguous in the Key enum. Every other key is
            // swallowed, including letters and Backspace, which lies below D0.
            if (e.Key < Key.D0 || (e.Key > Key.D9 && e.Key < Key.NumPad0) || e.Key > Key.NumPad9)
            {
                e.Handled = true;
            }
        }

        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            if (ubsItemId.SelectBsItemInfo != null)
            {
                if (ubsItemId.IsEnter == false)
                {
                    txtDrugNum.Focus();
                    txtDrugNum.SelectAll();
                }
            }
        }

        private void txtMemo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key==Key.Enter)
            {
                ubsItemId.TextFocus();
                // Setting ItemID to 0 clears the picker before the next item is entered.
                ubsItemId.ItemID = 0;
            }
        }

        private void cboHouse_DropDownClosed(object sender, EventArgs e)
        {
            ubsItemId.TextFocus();
        }

    }
}
