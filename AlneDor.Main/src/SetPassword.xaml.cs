/*
 * A password-entry page that compares the two password boxes after trimming both, keeps the agreed
 * value in Password and reports through CanNext whether the user may go on. A mismatch shows the
 * error text and a match hides it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class SetPassword : Page
    {
        private string _password = "1";
        public SetPassword()
        {
            InitializeComponent();
        }
        public string Password { get { return _password; } }
        public bool CanNext { get; set; }

        private void txtPWD1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CanNext = false;
            // While the second box is blank, only CanNext is cleared. The error text keeps its
            // current visibility, and Password keeps its last value, starting from the field's
            // initial value.
            if (txtPWD2.Password.Trim()!=string.Empty)
            {
                if (txtPWD1.Password.Trim()==txtPWD2.Password.Trim())
                {
                    _password = txtPWD1.Password.Trim();
                    CanNext = true;
                    tbErrorMsg.Visibility = Visibility.Collapsed;
                    return;
                }
                tbErrorMsg.Visibility = Visibility.Visible;
                CanNext = false;
            }
        }
    }
}
