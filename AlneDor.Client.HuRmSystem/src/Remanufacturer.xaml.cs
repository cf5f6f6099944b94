/*
 * Hosts a data-entry view backed by its own THViewModel, which receives callbacks into this
 * control for closing it and moving focus, plus the item input control to drive. User actions are
 * either passed to the view model's commands (delete, tree double-click, summary recount) or
 * handled here by refocusing the item input, filtering the company combo, or swapping the layout
 * root for the dictionary maintenance form. Closing works only while the parent is a Panel, since
 * the control removes itself from that Panel's children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor.Client.SystemMaintenance;


namespace AlneDor.Client.HuRmSystem
{
    public partial class Remanufacturer : UserControl
    {
        THViewModel _thViewModel = null;


        #region 构造函数
        public Remanufacturer()
        {
            this.InitializeComponent();

            //绑定viewmodel
            _thViewModel = new THViewModel()
            {
                ReturnPrewWindow = this.ReturnParentWindow,
                SetFocus = this.SetFocusOn,
                AddSetFocus = this.AddFocus
            };

            _thViewModel.InitItemControl(ubsItemId);

            this.DataContext = _thViewModel;
            this.Loaded += THLoaded;

            cboCompany.SetFocusOn += CboSetFocus;
        }
        #endregion
        #region 事件
        private void THLoaded(object sender, RoutedEventArgs e)
        {
            // The combo filter is a parameterised expression where @0 takes WhereArgs[0], so only
            // active entries whose CompType equals 2 are listed; it is applied on Loaded, not in
            // the constructor.
            cboCompany.Where = "IsActive && CompType=@0";
            cboCompany.WhereArgs = new object[] { 2 };
        }

        /// <summary>
        /// 返回窗体
        /// </summary>
        private void ReturnParentWindow()
        {
            // Removal happens only under a Panel parent; with any other parent this callback does
            // nothing and the view stays open.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 设置焦点
        /// </summary>
        private void SetFocusOn()
        {
            ubsItemId.TextFocus();          

        }

        private void AddFocus()
        {
        }

        /// <summary>
        /// 返回前台UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallowing the period, keypad decimal and IME-processed keys stops a decimal point
            // being typed into the quantity field and blocks IME composition; other keys pass
            // through.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// cbocompany事件
        /// </summary>
        private void CboSetFocus()
        {
            ubsItemId.TextFocus();
        }

        private void cboCompany_DropDownClosed(object sender, EventArgs e)
        {
            ubsItemId.TextFocus();
        }

        /// <summary>
        /// 按键抬起时执行计算总数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Totals are recomputed after every key release in the grid.
            _thViewModel.GetDataGridSummary();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void del(object sender, RoutedEventArgs e)
        {
            // The whole grid is passed as the command parameter, leaving the view model to decide
            // which rows to delete.
            _thViewModel.DelCommand.Execute(gridDetail);
        }

        /// <summary>
        /// 鼠标双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 2 or more counts as a double-click, so a triple click also opens the
            // node; the item passed is null when nothing is selected.
            if (e.ClickCount >= 2)
            {
                _thViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
            }
        }
        #endregion
        /// <summary>
        /// 维护
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first makes the maintenance form replace whatever the layout root held
            // instead of stacking on it.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmDictionaryMaintain());
        }

    }
}
