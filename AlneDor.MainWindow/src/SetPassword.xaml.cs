/*
 * A WPF page that takes a password entered twice and exposes it, along with a CanNext flag, so a
 * caller can read Password once the two entries match.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// SetPassword.xaml 的交互逻辑
    /// </summary>
    public partial class SetPassword : Page
    {
        private string _password = "1";

        public SetPassword()
        {
            InitializeComponent();
        }

        public string Password
        {
            get { return _password; }
        }

        public bool CanNext
        {
            get;
            set;
        }

        private void txtPWD1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Cleared first, so CanNext stays false if the second box is empty or the entries
            // differ.
            this.CanNext = false;
            if (txtPWD2.Password.Trim() != string.Empty)
            {
                if (txtPWD1.Password.Trim() == txtPWD2.Password.Trim())
                {
                    // Entries are compared and stored trimmed, so " abc" matches "abc".
                    _password = txtPWD1.Password.Trim();
                    this.CanNext = true;
                    this.tbErrorMsg.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.tbErrorMsg.Visibility = Visibility.Visible;
                    this.CanNext = false;
                }
            }
        }
    }
}
