/*
 * Hosts the cashier screen. It sets a FrmCashierViewModel as DataContext with ItemsGenre 3, and
 * the code-behind handles only view concerns. Pressing Return in a list moves focus through the
 * AmountTextBox controls inside it. The charge-list panel is resized by a thumb drag or collapsed
 * by tbOnOff2; both size it from the wider of the cells-panel widths of drgNoCharge and drgCharge,
 * read through reflection. The back button runs the view model's unload step and then removes the
 * control from its parent Panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.Framework.Services;
using AlneDor.Model;
using System;
using AlneDor.ViewModel.OuPatient;
using System.Reflection;
using AlneDor.Model.Custom;
using System.Linq;
using System.Collections.Generic;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Toolkit;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace AlneDor.Client.FrontDesk
{
    public partial class FrmCashier : UserControl
    {
        private FrmCashierViewModel _frmCashierViewModel;
        /// <summary>
        /// Passes the caller's patient to the view model and sets IsShowBsPatInfo to false, where
        /// the parameterless constructor sets it to true.
        /// </summary>
        public FrmCashier(bool isShowBsPatInfo = true, uspHisOuPatientQry currentPat = null)
        {
            InitializeComponent();
            DataContext = _frmCashierViewModel = new FrmCashierViewModel(0);
            _frmCashierViewModel.ItemsGenre = 3;
            _frmCashierViewModel.CurrentPatient = currentPat;
            _frmCashierViewModel.IsShowBsPatInfo = false;
        }

        public FrmCashier()
        {
            InitializeComponent();
            DataContext = _frmCashierViewModel = new FrmCashierViewModel(0);
            _frmCashierViewModel.ItemsGenre = 3;//默认查询药品和项目
            _frmCashierViewModel.IsShowBsPatInfo = true;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Works only when the control sits directly in a Panel; under any other parent,
            // neither the unload step nor the removal happens.
            if (this.Parent is Panel)
            {
                _frmCashierViewModel.FrmCashierUnLoadedExecute();//卸载收费界面时处理
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 切换项目类型时改变数据列的信息
        /// </summary>
        private void rbItemType_Click(object sender, RoutedEventArgs e)
        {
            // Only genre 1 shows the tjLocName column; any other value, including the default 3,
            // collapses it.
            if (_frmCashierViewModel.ItemsGenre == 1)//项目
                tjLocName.Visibility = System.Windows.Visibility.Visible; //申请科室
            else tjLocName.Visibility = System.Windows.Visibility.Collapsed;
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            // Return key-up is marked handled at this control, so it goes no further up to the
            // hosts; base still runs.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Rebuilt from scratch on every Return press, so it always matches the items currently in
        /// the list.
        /// </summary>
        private List<TextBox> TextBoxList = new List<TextBox>();
        private void AssortmentSumList_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (TextBoxList != null && e.Key == System.Windows.Input.Key.Return)
            {
                TextBoxList.Clear();
                ListBox lbsender = sender as ListBox;
                if (lbsender != null)
                {
                    foreach (var itemsource in lbsender.Items)
                    {
                        // ContainerFromItem returns null for items that have no generated
                        // container, such as virtualized rows scrolled out of view, so those items
                        // contribute no text box.
                        ListBoxItem ListItem =
                            (ListBoxItem)lbsender.ItemContainerGenerator.ContainerFromItem(itemsource);
                        AmountTextBox sktbSymbol = ListItem == null ? null : FindVisualChild<AmountTextBox>(ListItem);
                        if (sktbSymbol != null)
                        {
                            TextBoxList.Add(sktbSymbol);
                        }
                    }
                }
                if (TextBoxList == null || TextBoxList.Count == 0 || lbsender == null)
                {
                    return;
                }
                // Moves focus one box forward. With three boxes and focus on the second, focus
                // goes to the third; focus on the third stays put; with no box focused, the first
                // one gets focus.
                var is_u = TextBoxList.FirstOrDefault(f => f.IsFocused);
                if (is_u != null)
                {
                    int index = TextBoxList.IndexOf(is_u);
                    if (index < (TextBoxList.Count - 1))
                    {
                        is_u = TextBoxList[index + 1];
                        is_u.Focus();
                    }

                }
                else
                {
                    is_u = TextBoxList.FirstOrDefault();
                    is_u.Focus();
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Searches depth-first and returns the first match in visual-tree order, or null when no
        /// descendant has the requested type.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
    where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        /// <summary>
        /// Looked up once for the type and then shared. It reads DataGrid's non-public
        /// CellsPanelActualWidth, the width the grid's cells actually need.
        /// </summary>
        private static PropertyInfo pInfo = typeof(DataGrid).GetProperty("CellsPanelActualWidth", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The target width is the wider grid's cell width plus 6. A leftward drag (negative
        /// change) widens the panel up to that target; a rightward drag narrows it. Example with a
        /// target of 406 and the panel at 200: a change of -50 gives 250, which is still below
        /// 406/1.6 = 253.75, so the toggle stays checked; a change of -60 gives 260 and unchecks
        /// it.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            double width1 = gdChargeList.ActualWidth;
            double width2 = Convert.ToDouble(pInfo.GetValue(drgNoCharge, null));
            double width3 = Convert.ToDouble(pInfo.GetValue(drgCharge, null));
            double width = (width2 > width3 ? width2 : width3) + 6;
            if (e.HorizontalChange < 0)
            {
                if ((width1 - e.HorizontalChange) < width)
                {
                    gdChargeList.Width = width1 - e.HorizontalChange;
                    // Forces a layout pass so the next drag event reads an up-to-date ActualWidth.
                    UpdateLayout();
                    if (gdChargeList.Width > (width / 1.6))
                        tbOnOff2.IsChecked = false;
                }
                else
                {
                    gdChargeList.Width = width;
                    tbOnOff2.IsChecked = false;
                }
            }
            else
            {
                // Narrowing below a quarter of the target (101.5 for 406) checks the toggle.
                // Setting IsChecked in code does not raise Click, so tbOnOff2_Click's width change
                // does not run here.
                if ((width1 - e.HorizontalChange) > 0)
                {
                    gdChargeList.Width = width1 - e.HorizontalChange;
                    UpdateLayout();
                    if (gdChargeList.Width < (width / 4))
                        tbOnOff2.IsChecked = true;
                }
                else
                    tbOnOff2.IsChecked = true;
            }
        }

        /// <summary>
        /// Checked collapses the panel to zero width. Unchecked restores the same fitted width that
        /// the drag uses as its upper limit.
        /// </summary>
        private void tbOnOff2_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Primitives.ToggleButton btn = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (btn.IsChecked == true)
                gdChargeList.Width = 0;
            else
            {
                double width2 = Convert.ToDouble(pInfo.GetValue(drgNoCharge, null));
                double width3 = Convert.ToDouble(pInfo.GetValue(drgCharge, null));
                gdChargeList.Width = (width2 > width3 ? width2 : width3) + 6;
            }
            UpdateLayout();
        }
    }
}
