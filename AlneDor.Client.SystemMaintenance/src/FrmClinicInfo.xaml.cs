/*
 * Edits clinic information through a FrmClinicInfoViewModel that each instance creates for itself
 * and uses as its DataContext. Email and phone text changes are validated on the spot: each
 * handler sets a validation flag on the view model and writes an error text beside the field. The
 * map button opens ClinicMap modally on the same view model, so a location picked on the map lands
 * in this form's CurrentHospital. The back handler removes the control from its parent panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Text.RegularExpressions;
using System.Windows.Controls.Primitives;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.IServices.Common;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmClinicInfo : UserControl
    {
        private FrmClinicInfoViewModel _vm;

        public FrmClinicInfo()
        {
            this.InitializeComponent();
            _vm = new FrmClinicInfoViewModel();
            this.DataContext = _vm;

            // The view model keeps delegates to these methods so that it can call back into the
            // view.
            _vm.TextBoxTextEnterGoToClinicPhotoWebUrl = GotoClinicPhotoUrl;
            _vm.TextBoxTextEnterGoToClinicPresentWebUrl = GotoClinicPresentUrl;
            // Run once with null arguments, which neither handler reads, so the flags and error
            // texts match the initial field contents before any edit.
            txtEmail_TextChanged(null, null);
            txtPhone_TextChanged(null, null);
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // The control removes itself only when its parent is a Panel. Under any other parent
            // the click does nothing.
            if ((this.Parent) is Panel)
            {
                ((this.Parent) as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 邮箱格式验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty or all-blank email counts as valid, so the field is optional.
            if (!string.IsNullOrWhiteSpace(txtEmail.Text.Trim()))
            {
                Regex rx = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");//验证Email
                if (rx.IsMatch(txtEmail.Text))
                {
                    _vm.EmailValidation = true;
                    txbEmail.Text = string.Empty;
                }
                else
                {
                    _vm.EmailValidation = false;
                    txbEmail.Text = "*邮箱格式不正确!";
                }
            }
            else
            {
                _vm.EmailValidation = true;
                txbEmail.Text = string.Empty;
            }
        }

        /// <summary>
        /// The phone is only required to be non-blank. Its format is not checked, and
        /// all-whitespace text fails.
        /// </summary>
        private void txtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(txtPhone.Text))
            {
                _vm.PhoneValidation = true;
                txbPhone.Text = string.Empty;
            }
            else
            {
                _vm.PhoneValidation = false;
                txbPhone.Text = "*号码不能为空!";
            }
        }

        private void WebBrow_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the WebBrowser's private ActiveX field by reflection and sets its Silent property,
        /// which turns script error dialogs off or on. It returns with no effect if the field is
        /// absent or still null.
        /// </summary>
        public void SuppressScriptErrors(WebBrowser wb, bool Hide)
        {
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2",
               System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;
            var objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent",
               System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }

        public void SuppressScriptErrors2(WebBrowser wb, bool Hide)
        {
        }

        private void webBrowser1_Navigated(object sender, NavigationEventArgs e)
        {
        }

        private void WebBrow2_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
                
            }
        }

        private void WebBrow2_OnNavigated(object sender, NavigationEventArgs e)
        {
        }

        private void WebBrow3_OnNavigated(object sender, NavigationEventArgs e)
        {
        }

        private void WebBrow3_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
                
            }
        }

        private void DbLocation_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            var dataGrid = (sender as DataGrid);
            // The new-row placeholder in an editable DataGrid shows as "NewItemPlaceholder"
            // through ToString. CurrentItem can be null, so it is checked before ToString.
            if (dataGrid != null && dataGrid.CurrentItem != null && dataGrid.CurrentItem.ToString() == "NewItemPlaceholder")
            {
            }
        }

        /// <summary>
        /// 照片获取URl，
        /// </summary>
        private void GotoClinicPhotoUrl()
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 简介获取URl，
        /// </summary>
        private void GotoClinicPresentUrl()
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 详细简介获取URl，
        /// </summary>
        private void GotoNoticePresentUrl()
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the map closes. Passing _vm lets ObjectForScriptingHelper
            // update this form's CurrentHospital.
            ClinicMap map = new ClinicMap(_vm);
            map.ShowDialog();
        }
    }
}
