/*
 * Code-behind for a booking registration form. The constructor binds the shared view model
 * returned by FrmNewBookingViewModel.GetInstance and, once the form loads, sets a filter on the
 * patient-source combo box. The key and text handlers move focus from card number to name on Enter
 * and strip non-digit characters from phone and ID entries. The baby check box handlers edit the
 * bound patient record, then replace it with a deep copy.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Text;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Toolkit.Telerik.Windows.Controls;


namespace AlneDor.Client.FrontDesk
{
	public partial class FrmNewBooking : UserControl
	{
		public FrmNewBooking()
		{
			// Required to initialize variables
			InitializeComponent();
            // 预约登记的视图模型（与修改预约的 GetNewInstance 不同，为共用的一个）
            this.DataContext = FrmNewBookingViewModel.GetInstance();
            this.Loaded += (sender, e) => 
            {
                // The filter is set in Loaded rather than in the constructor; @0 is filled from
                // WhereArgs.
                cboPatientSource.Where = "UseType = @0";
                cboPatientSource.WhereArgs = new object[] { "病人来源" };
            };

        }

        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.txtName.Focus();
                // Marks the Return key as handled once focus has moved to the name field.
                e.Handled = true;
            }
        }

        //卡号设置
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            FrmCardNoSetting _CardNoSetting = new FrmCardNoSetting();
            _CardNoSetting.ShowDialog();
        }

        /// <summary>
        /// 手机、座机、身份证号验证
        /// </summary>
        private void txtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            Regex reg = new Regex("^[0-9]*$");
            string tag = txtbox.Text.Trim();

            // An 18-character entry ending in X or x is left as typed, so an ID number with a
            // check letter is not stripped.
            if (tag.Length == 18 && tag.Substring(tag.Length - 1, 1).ToUpper() == "X")
                return;

            StringBuilder sb = new StringBuilder();
            // Only runs when a non-digit is present, e.g. "13a5" becomes "135"; writing Text
            // raises TextChanged again, but the cleaned text then matches and stops.
            if (!reg.IsMatch(tag))
            {
                for (int i = 0; i < tag.Length; i++)
                {
                    if (reg.IsMatch(tag[i].ToString()))
                    {
                        sb.Append(tag[i].ToString());
                    }
                }
                txtbox.Text = sb.ToString();
                // Puts the caret at the end after the text is rewritten.
                txtbox.SelectionStart = txtbox.Text.Length;
            }
        }

        private void IsBaby_Checked(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is FrmNewBookingViewModel)
            {
                FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
                // Checking the box resets both ages to 0 before setting the flag.
                viewModel.BsPatientInfo.Age = 0;
                viewModel.Age = 0;
                viewModel.BsPatientInfo.IsBaby = true;
                // Assigns a deep copy back, so BsPatientInfo receives a new object rather than the
                // same mutated one.
                viewModel.BsPatientInfo = viewModel.BsPatientInfo.DeepClone() as Model.BsPatient;
            }
        }
        private void IsBaby_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is FrmNewBookingViewModel)
            {
                FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;

                viewModel.BsPatientInfo.IsBaby = false;
                viewModel.BsPatientInfo = viewModel.BsPatientInfo.DeepClone() as Model.BsPatient;
            }
        }
    }
}
