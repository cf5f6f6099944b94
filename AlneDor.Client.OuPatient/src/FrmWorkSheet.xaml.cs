/*
 * Code-behind for the work sheet entry panel. Each constructor binds to a shared view model and
 * stamps the current sheet's send, finish and tryout times with the server time. If no sheet
 * exists yet, it creates an empty one first. The default and "OpenNewAssembly" paths take the view
 * model from ViewModelManager, and the simple version takes it from SimpleVersionManager. Because
 * the view model is shared, the sheet and its Savebool and CanChange flags outlive the control,
 * and closing the panel resets those flags. The other handlers filter an alphanumeric text box,
 * show and hide the tooth position popup, recompute the total, and remove the panel when no
 * patient is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Text.RegularExpressions;

using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using System.Windows.Interop;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 加工单录入
    /// </summary>
    public partial class FrmWorkSheet : UserControl
    {

        #region 定义对象

        /// <summary>
        /// Taken from a manager's Instance rather than created here, so edits made through one
        /// FrmWorkSheet remain visible to the next one opened.
        /// </summary>
        FrmWorkSheetViewModel vm;
        #endregion
        public FrmWorkSheet()
        {
            InitializeComponent();
            vm = ViewModelManager.Instance.FrmWorkSheetViewModel;
            vm.IsPatientAllInfoOpenThis = false;
            this.DataContext = vm;
            DateTime dtt = DBClientService.GetServerTime();
            // An existing sheet is kept as it is; only its three time fields are overwritten with
            // the server time below.
            if (vm.CurrentWorkSheet == null)
            {
                vm.CurrentWorkSheet = new uspWorkSheetQry();
            }
            vm.CurrentWorkSheet.SendTime = dtt;
            vm.CurrentWorkSheet.FinishTime = dtt;
            vm.CurrentWorkSheet.TryoutTime =dtt;
        }
        /// <summary>
        /// The int argument is never read; it only selects this overload, which gets its view model
        /// from SimpleVersionManager instead.
        /// </summary>
        public FrmWorkSheet(int simple) //简单版本
        {
            InitializeComponent();
            vm = SimpleVersionManager.Instance.FrmWorkSheetViewModel;
            vm.IsPatientAllInfoOpenThis = false;
            this.DataContext = vm;
            DateTime dtt = DBClientService.GetServerTime();
            if (vm.CurrentWorkSheet == null)
            {
                vm.CurrentWorkSheet = new uspWorkSheetQry();
            }
            vm.CurrentWorkSheet.SendTime = dtt;
            vm.CurrentWorkSheet.FinishTime = dtt;
            vm.CurrentWorkSheet.TryoutTime = dtt;
        }

        public FrmWorkSheet(string str)
        {
            // Only this exact string initializes the control; for any other value
            // InitializeComponent is not called and vm stays null.
            if (str == "OpenNewAssembly")
            {
                InitializeComponent();
                vm = ViewModelManager.Instance.FrmWorkSheetViewModel;
                vm.IsPatientAllInfoOpenThis = false;
                this.DataContext = vm;
                DateTime dtt = DBClientService.GetServerTime();
                if (vm.CurrentWorkSheet == null)
                {
                    vm.CurrentWorkSheet = new uspWorkSheetQry();
                }
                vm.CurrentWorkSheet.SendTime = dtt;
                vm.CurrentWorkSheet.FinishTime = dtt;
                vm.CurrentWorkSheet.TryoutTime = dtt;
                // Margin and corner radii are set to zero, so the panel fills its host with square
                // edges.
                this.LayoutRoot.Margin = new System.Windows.Thickness(0);
                this.borderContent.CornerRadius = new CornerRadius(0);
                this.border2.CornerRadius = new CornerRadius(0);
            }
        }


        /// <summary>
        /// 初始化BsCombox
        /// 设置项目信息
        /// </summary>
        private void InitBsComboBoxs()
        {
        }

        /// <summary>
        /// Rejects input that would leave anything other than ASCII letters and digits. Only the
        /// first change is checked: its added characters are removed at its offset, and the caret
        /// is put back there. Example: typing "-" at offset 1 in "AB" gives "A-B", which fails the
        /// pattern, so one character is removed at offset 1, restoring "AB" with the caret between
        /// A and B.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox ss = sender as TextBox;
            TextChange[] myTextChange = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(myTextChange, 0);
            int position = myTextChange[0].Offset;

            // Deletions are not checked, because removing characters from valid text keeps it
            // valid.
            if (myTextChange[0].AddedLength > 0)
            {
                if (!Regex.IsMatch(ss.Text, "^[0-9a-zA-Z]*$"))
                {
                    ss.Text = ss.Text.Remove(position, myTextChange[0].AddedLength);
                    ss.Select(position, 0);
                }
            }

        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // An unsaved sheet needs the user's confirmation before the panel is detached.
            if (!vm.Savebool)
            {
                if (FrmMessageBox.ShowDialog("当前加工单未保存，是否确定关闭窗口？", "系统提示") == true)
                {
                    if (this.Parent is Panel)
                    {
                        (this.Parent as Panel).Children.Remove(this);
                        // These flags are reset on the shared view model, so the next instance
                        // starts with CanChange false and Savebool true. The removal and the reset
                        // both happen only when the parent is a Panel.
                        vm.CanChange = false;
                        vm.Savebool = true;
                    }
                }
            }
            else
            {
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                    vm.CanChange = false;
                    vm.Savebool = true;
                }
            }
            
        }

        /// <summary>
        /// 牙齿输入焦点
        /// </summary>
        private void tbxToothPosition_GotFocus(object sender, RoutedEventArgs e)
        {
            borderToothPosition.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 牙齿输入失去焦点
        /// </summary>
        private void tbxToothPosition_LostFocus(object sender, RoutedEventArgs e)
        {
            borderToothPosition.Visibility = Visibility.Hidden;
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BsComBoboxControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ComboBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }




        private void gridToothPosition_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus() raises GotFocus, which shows the popup, only if the box did not already have
            // focus; setting the visibility here covers the case where it already did.
            tbxToothPosition.Focus();
            borderToothPosition.Visibility = Visibility.Visible;
        }

        private void tbxSum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The total comes from the view model's Amount times PriceIn, not from the text,
            // formatted with N2: Amount 3 and PriceIn 12.5 give "37.50".
            if (vm.CurrentWorkSheet != null)
                tbxTotle.Text = (vm.CurrentWorkSheet.Amount * vm.CurrentWorkSheet.PriceIn).ToString("N2");
        }

        private void Canvas2_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded canvas itself is passed to the view model as the command parameter.
            vm.ToothCanvasLoadedCommand.Execute(sender);
        }

        private void dgWorkSheet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void uControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs only when the panel becomes visible. With no current patient, the panel
            // detaches itself from its host panel and shows a reminder to select a patient first.
            if (IsVisible)
            {
                if (vm.CurrentPatient == null)
                {
                    if (this.Parent is Panel)
                    {
                        (this.Parent as Panel).Children.Remove(this);
                    }
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
                }
            }
        }

        private void borderToothPosition_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hides the popup when the pointer leaves it, in addition to the hiding done when the
            // text box loses focus.
            if (borderToothPosition.Visibility == Visibility.Visible)
                borderToothPosition.Visibility = Visibility.Hidden;
        }
    }
}
