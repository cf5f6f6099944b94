/*
 * Confirmation dialog: OK closes the window with DialogResult true and Cancel closes it with
 * false, so a caller using ShowDialog can tell which button was pressed.
 */
using System.Windows;

namespace AlneDor.Client.Base.BaseForm
{
    public partial class FrmAdd : Window
    {
        public FrmAdd()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
