/*
 * Code-behind for the disinfection record form, which mainly steers keyboard focus through the
 * inputs. The view model gets two callbacks at construction: one removes this control from its
 * parent Panel, and one returns focus to the begin date. Closing a date picker opens the next
 * picker, a combo selection moves on to the next combo or the content box, and Enter in a text box
 * advances. Entry therefore runs begin date, end date, type, method, user, content, description,
 * disinfection time, and then back to content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.AssistFunction;
using AlneDor.ViewModel.AssistFunction;
using AlneDor.Model;

namespace AlneDor.Client.AssistFunction
{
    /// <summary>
    /// 消毒记录单
    /// </summary>
    public partial class FrmDisinfectRecord : UserControl
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public FrmDisinfectRecord()
        {
            InitializeComponent();
            DisinfectRecordViewModel dcm = new DisinfectRecordViewModel();
            // The view model calls these delegates to close the form and to restart entry at the
            // begin date; both act on this instance's controls.
            dcm.ReturnPrewWindow = new Action(ReturnParentWindow);
            dcm.SetFocus = new Action(SetFocusOn);
            this.DataContext = dcm;
            this.Loaded += (sender, e) => { dtpBegginDate.Focus(); };
            // SetFocusOn is raised by the custom combo controls; these handlers chain type to
            // method to user, the same path the DropDownClosed handlers take.
            cboDisindectType.SetFocusOn += new AlneDor.Client.Base.BaseControl.BsComBoboxControl.SetFocus(cboDisindectTypeSetFocus);
            cboDisinfectMethod.SetFocusOn += new AlneDor.Client.Base.BaseControl.BsComBoboxControl.SetFocus(cboDisinfectMethodSetFocus);
        }
        /// <summary>
        /// 返回并关闭当前界面
        /// </summary>
        private void ReturnParentWindow()
        {
            // If the parent is not a Panel, the call does nothing and the form stays open.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 设置输入焦点
        /// </summary>
        private void SetFocusOn()
        {
            dtpBegginDate.Focus();
        }
        /// <summary>
        /// 回退按钮事件关闭当前窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 消毒时间选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtpDisinfectTime_CalendarClosed(object sender, RoutedEventArgs e)
        {
            txtDisinfectContent.Focus();
            txtDisinfectContent.SelectAll();
        }

        /// <summary>
        /// 消毒内容回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDisinfectContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtDescription.Focus();
                txtDescription.SelectAll();
            }
        }

        /// <summary>
        /// 备注回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                dtpDisinfectTime.Focus();
                // Opening the drop-down lets the user pick a time right away; its CalendarClosed
                // handler then moves focus back to the content box, so the entry sequence loops.
                dtpDisinfectTime.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// 消毒起始时间选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtpBegginDate_CalendarClosed(object sender, RoutedEventArgs e)
        {
            dtpEndDate.Focus();
            dtpEndDate.IsDropDownOpen = true;
        }
        /// <summary>
        /// 道具集合事件
        /// </summary>
        private void cboDisindectTypeSetFocus()
        {
            cboDisinfectMethod.TextFocus();
        }
        /// <summary>
        ///方法集合事件
        /// </summary>
        private void cboDisinfectMethodSetFocus()
        {
            cboBsUser.Focus();
            cboBsUser.IsDropDownOpen = true;
        }

        private void cboDisindectType_DropDownClosed(object sender, EventArgs e)
        {
            // Focus advances only when the list closes with a value selected; closing it without
            // choosing keeps focus on this combo.
            if (cboDisindectType.SelectedValue != null)
            {
                cboDisinfectMethod.TextFocus();
            }
        }

        private void cboDisinfectMethod_DropDownClosed(object sender, EventArgs e)
        {
            if (cboDisinfectMethod.SelectedValue != null)
            {
                cboBsUser.Focus();
                cboBsUser.IsDropDownOpen = true;
            }
        }

        private void cboBsUser_DropDownClosed(object sender, EventArgs e)
        {
            if (cboBsUser.SelectedValue != null)
            {
                txtDisinfectContent.Focus();
                txtDisinfectContent.SelectAll();
            }
        }

        /// <summary>
        /// Clears the grid's cell selection so no existing record stays highlighted once the add
        /// button is clicked.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            datagrid.UnselectAllCells();
        }
    }
}
