/*
 * A TextBox subclass whose constructor builds its XAML part and then attaches KeyDown and
 * MouseDoubleClick handlers defined in this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// UserControl1.xaml 的交互逻辑
    /// </summary>
    public partial class UserControl1 : TextBox
    {
        public UserControl1()
        {
            // InitializeComponent runs before the handlers are attached, so the markup content
            // exists before any event can reach them.
            InitializeComponent();
            this.KeyDown +=new KeyEventHandler(UserControl1_KeyDown);
            this.MouseDoubleClick += new MouseButtonEventHandler(UserControl1_MouseDoubleClick);
        }

        void UserControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
          
        }

        void UserControl1_KeyDown(object sender, KeyEventArgs e)
        {
        
        }
    }
}
