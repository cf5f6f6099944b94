/*
 * WPF user control whose content is declared entirely in its XAML markup.
 */
using System.Windows.Controls;

namespace AlneDor.Main
{
    public partial class num : UserControl
    {
        public num()
        {
            InitializeComponent();
        }
    }
}
