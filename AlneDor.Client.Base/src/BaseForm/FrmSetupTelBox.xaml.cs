/*
 * A WPF window that builds its XAML layout when constructed and closes when its click handler
 * runs.
 */
using System.Windows;

namespace AlneDor.Client.Base.BaseForm
{
    public partial class FrmSetupTelBox : Window
    {
        public FrmSetupTelBox()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a caller using ShowDialog receives false.
            Close();
        }
    }
}
