/*
 * A window whose code-behind only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace clound
{
    /// <summary>
    /// general.xaml 的交互逻辑
    /// </summary>
    public partial class general : Window
    {
        public general()
        {
            InitializeComponent();
        }
    }
}
