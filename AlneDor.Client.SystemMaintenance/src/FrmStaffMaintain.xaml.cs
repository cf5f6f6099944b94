/*
 * A WPF staff-maintenance panel whose code-behind creates its view model, sets it as DataContext
 * and handles the events the bindings leave to code. The view model asks for navigation through a
 * callback, which swaps this panel's content area for a jurisdiction-settings view. The location
 * pickers are modal dialogs that hand back their choice through Tag. After writing that choice to
 * the selected user, the handlers replace the user with a deep clone so bound controls refresh.
 * Pressing Enter moves focus to the next control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmStaffMaintain : UserControl
    {
        /// <summary>
        /// Created once in the constructor and shared by every handler below.
        /// </summary>
        private FrmStaffMaintainViewModel _FrmStaffMaintainViewModel;
        public FrmStaffMaintain()
        {
            InitializeComponent();
            _FrmStaffMaintainViewModel = new FrmStaffMaintainViewModel();
            // Clears everything in LayoutRootContent and puts a new jurisdiction view in its
            // place.
            _FrmStaffMaintainViewModel.OpenFrmJurisdictionSet = () => 
                {
                    LayoutRootContent.Children.Clear();
                    LayoutRootContent.Children.Add(new FrmJurisdictionSet());
                };
            this.DataContext = _FrmStaffMaintainViewModel;
        }

        private void BorderBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Removes itself from a parent Panel; under any other parent the click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void txtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(_FrmStaffMaintainViewModel.SelectedUser==null) return;
            // Only a new user (ID 0) gets the third-party code mirrored from the mobile number, in
            // both the textbox and the model.
            if(_FrmStaffMaintainViewModel.SelectedUser.ID==0)
            {
                txtThirdUserCode.Text = txtMobile.Text;
                _FrmStaffMaintainViewModel.SelectedUser.ThirdUserCode = txtMobile.Text;
            }
        }

        private void cobRole_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           // Only a role the user picks counts, not one that follows a staff pick. Matches any role
           // whose name contains "医生"; choosing another role never unticks the doctor box.
           if (!cobRole.IsDropDownOpen && !cobRole.IsKeyboardFocusWithin)
               return;
           GblRole role = cobRole.SelectedItem as GblRole;
           if(role != null && role.Name.Contains("医生"))
            {
                cbkDoctor.IsChecked = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Enter behaves like Tab: focus moves to the next control and the key is marked
            // handled.
            if (e.Key == Key.Return)
            {
                TraversalRequest tReq = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tReq);
                }
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void btnSet_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }

        private void SelectBelong_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectBelong rt = new SelectBelong(_FrmStaffMaintainViewModel.SelectedUser.LocationId);
            if (rt.ShowDialog() == true)
            {
                // The dialog returns a list in Tag; only its first location is used.
                BsLocation a = (rt.Tag as List<BsLocation>).FirstOrDefault();
                if (a != null)
                {
                    _FrmStaffMaintainViewModel.SelectedUser.LocationId = a.ID;
                    // Assigning a new object rather than the same reference makes the bound
                    // controls re-read every field.
                    _FrmStaffMaintainViewModel.SelectedUser = (_FrmStaffMaintainViewModel.SelectedUser).DeepClone() as BsUser;//重新绑定 刷新
                }
            }
        }

        private void SelectLogin_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The current LocationIDs string is passed in, along with the full location list.
            SelectLogin rt = new SelectLogin("选择可登录", _FrmStaffMaintainViewModel.LocationIDs, _FrmStaffMaintainViewModel.BsLocationList);
            if (rt.ShowDialog() == true)
            {
                List<BsLocation> a = rt.Tag as List<Model.BsLocation>;
                if (a != null)
                {
                    // IDs are joined with "|", so IDs 3 and 7 give "3|7". The names are joined
                    // with a full-width comma and stored on the user.
                    _FrmStaffMaintainViewModel.LocationIDs = string.Join("|", a.Select(p => p.ID));
                    _FrmStaffMaintainViewModel.SelectedUser.LocationNames = string.Join("，", a.Select(p => p.Name));
                    _FrmStaffMaintainViewModel.SelectedUser = (_FrmStaffMaintainViewModel.SelectedUser).DeepClone() as BsUser;
                }
            }
        }
    }
}
