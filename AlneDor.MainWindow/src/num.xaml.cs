/*
 * WPF user control whose content comes entirely from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.MainWindow
{
    public partial class num : UserControl
    {
        /// <summary>
        /// InitializeComponent creates the markup-declared elements before the control is used.
        /// </summary>
        public num()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
