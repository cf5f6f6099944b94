/*
 * Code-behind for a user control whose only logic is a button that closes it by removing it from
 * its parent Panel. Outside a Panel, the click does nothing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// Chinesemdc.xaml 的交互逻辑
    /// </summary>
    public partial class Chinesemdc : UserControl
    {
        public Chinesemdc()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel) //是Panel表示该控件已经打开，则关闭
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
