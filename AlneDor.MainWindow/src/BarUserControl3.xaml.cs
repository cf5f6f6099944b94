/*
 * WPF user control code-behind; the control's content is declared in its paired XAML, which this
 * class loads when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.MainWindow
{
    public partial class UserControl3 : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the XAML-declared element tree, so named elements exist only
        /// after it returns.
        /// </summary>
        public UserControl3()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        private void text_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
