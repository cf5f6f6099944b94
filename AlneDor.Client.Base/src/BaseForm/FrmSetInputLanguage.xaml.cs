/*
 * Lets the user switch the PY, WB, code and name input flags and saves them to both the session
 * UserProfiles and the user's BsUser record. The checkboxes are filled from UserProfiles when the
 * window loads. Saving writes all four flags and shows a confirmation message.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseForm
{
    public partial class FrmSetInputLanguage : Window
    {
        public FrmSetInputLanguage()
        {
            InitializeComponent();

        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ckbWBCode.IsChecked = UserProfiles.IsUserInputWB;
            ckbPYCode.IsChecked = UserProfiles.IsUserInputPY;
            ckbCode.IsChecked = UserProfiles.IsUserInputCode;
            ckbName.IsChecked = UserProfiles.IsUserInputName;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // All four flags are cleared first and then set from the checked boxes, so an
            // unchecked or indeterminate box (IsChecked null) ends up false. UserProfiles is
            // changed before Update runs, so if the update throws, the session already holds the
            // new values.
            BsUser bsUser = Config.Service.DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
            UserProfiles.IsUserInputPY = false;
            bsUser.IsUserInputPY = false;
            UserProfiles.IsUserInputWB = false;
            bsUser.IsUserInputWB = false;
            UserProfiles.IsUserInputCode = false;
            bsUser.IsUserInputCode = false;
            UserProfiles.IsUserInputName = false;
            bsUser.IsUserInputName = false;
            if (ckbPYCode.IsChecked == true)
            {
                UserProfiles.IsUserInputPY = true;
                bsUser.IsUserInputPY = true;
            }
            if (ckbWBCode.IsChecked == true)
            {
                UserProfiles.IsUserInputWB = true;
                bsUser.IsUserInputWB = true;
            }
            if (ckbCode.IsChecked == true)
            {
                UserProfiles.IsUserInputCode = true;
                bsUser.IsUserInputCode = true;
            }
            if (ckbName.IsChecked == true)
            {
                UserProfiles.IsUserInputName = true;
                bsUser.IsUserInputName = true;
            }
            Config.Service.DBClientService.Update(bsUser);
            
            FrmMessageRemind.Show("保存成功！", "系统提醒");
        }

        private void uControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is pressed, hence the check before
            // calling it.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
