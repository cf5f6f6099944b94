/*
 * WPF user control whose content is declared in its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class UserControl5 : UserControl
    {
        public UserControl5()
        {
            // Loads that markup; named elements from it are null until this call returns.
            InitializeComponent();
        }

        private void text_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
