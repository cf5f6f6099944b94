/*
 * Code-behind for a booking entry control whose data context is supplied by its host, so it
 * reaches the view model only by testing DataContext for FrmNewBookingViewModel. On load it
 * filters the patient-source lookup. Enter in the card box moves to the name box, and the phone
 * box drops non-digit characters. Double-clicking a tree node below the top level sends that node
 * to the view model's double-click command.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.OuPatient.DataView;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient.Event;
using AlneDor.Model.Enum;
using System.Text.RegularExpressions;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 预约登记
    /// </summary>
    public partial class FrmNewBooking : UserControl
    {
        /// <summary>
        /// 预约登记构造函数
        /// </summary>
        public FrmNewBooking()
        {
            InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                cobPatientSource.Where = "UseType = @0";
                cobPatientSource.WhereArgs = new object[] { "病人来源" };
            };
        }
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                txtName.Focus();
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            FrmCardNoSetting frm = new FrmCardNoSetting();
            frm.ShowDialog();
        }

        private void txtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            Regex re = new Regex("^[0-9]*$");
            string str = txt.Text.Trim();
            // An 18-character trimmed value whose last character is uppercase X is left as typed.
            // A lowercase x, or an X at any other length, is stripped below like any other
            // non-digit.
            if (str.Length == 18 && str.Substring((str.Length - 1), 1) == "X")
                return;
            StringBuilder sb = new StringBuilder();

            if (!re.IsMatch(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (re.IsMatch(str[i].ToString()))
                    {
                        sb.Append(str[i].ToString());
                    }
                }
                txt.Text = sb.ToString();
                txt.SelectionStart = txt.Text.Length;
            }
        }

        private void btnPurpose_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal list editor for BsObjective with IsActive and a null third argument;
            // this handler waits until the editor closes.
            FrmBasicList frmBasic = new FrmBasicList("BsObjective", "IsActive", null, "就诊目的");
            frmBasic.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            frmBasic.ShowDialog();
        }

        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is FrmNewBookingViewModel))
            {
                return;
            }
            TreeView tv = sender as TreeView;
            // The node level is read by reflection from a NodeLv property on the selected item.
            // Items at level "1" fall through unhandled, so the tree's own double-click behaviour
            // applies. Items at any other level are marked handled and sent to the command.
            if (tv.SelectedValue != null && tv.SelectedValue.GetType().GetProperty("NodeLv").GetValue(tv.SelectedValue, null).ToString().Trim() != "1")
            {
                e.Handled = true;
                if (DataContext is FrmNewBookingViewModel)
                {
                    (DataContext as FrmNewBookingViewModel).DataGridDoubleClickCommand.Execute(tv.SelectedValue);
                }
            }
        }
    }
}
