/*
 * Implements a WPF overlay control that walks the user through a fixed sequence of steps, each
 * shown as a group of three Path elements plus the button that advances it. Clicking button1
 * through button4 in turn hides the current group and its button and reveals the next group and
 * button, so the visibility of these named elements is the only state and the order is enforced by
 * which button is visible. The back handler removes the whole overlay from its parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmSimplifiedChargeInfo_shade.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSimplifiedChargeInfo_shade : UserControl
    {
        public FrmSimplifiedChargeInfo_shade()
        {
            // Builds the XAML-declared Path and button elements that every handler below
            // references, so it must run before any click can arrive.
            InitializeComponent();
        }

        private void back_Click(object sender, RoutedEventArgs e)
        {
            // Detaching only happens when the host is a Panel; under any other parent type the
            // click leaves the overlay in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Hidden, not Collapsed, keeps each element's layout space, so showing the next group
            // doesn't shift anything on screen.
            this.Path1.Visibility = Visibility.Hidden;
            this.Path2.Visibility = Visibility.Hidden;
            this.Path3.Visibility = Visibility.Hidden;
            this.button1.Visibility = Visibility.Hidden;
            this.Path4.Visibility = Visibility.Visible;
            this.Path5.Visibility = Visibility.Visible;
            this.Path6.Visibility = Visibility.Visible;
            this.button2.Visibility = Visibility.Visible;
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Reachable only after button1_Click made button2 visible, keeping the steps in order.
            this.Path4.Visibility = Visibility.Hidden;
            this.Path5.Visibility = Visibility.Hidden;
            this.Path6.Visibility = Visibility.Hidden;
            this.button2.Visibility = Visibility.Hidden;
            this.Path7.Visibility = Visibility.Visible;
            this.Path8.Visibility = Visibility.Visible;
            this.Path9.Visibility = Visibility.Visible;
            this.button3.Visibility = Visibility.Visible;
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            this.Path7.Visibility = Visibility.Hidden;
            this.Path8.Visibility = Visibility.Hidden;
            this.Path9.Visibility = Visibility.Hidden;
            this.button3.Visibility = Visibility.Hidden;
            this.Path10.Visibility = Visibility.Visible;
            this.Path11.Visibility = Visibility.Visible;
            this.Path12.Visibility = Visibility.Visible;
            this.button4.Visibility = Visibility.Visible;
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            // Final step handled here, revealing Path13 to Path15 and button5.
            this.Path10.Visibility = Visibility.Hidden;
            this.Path11.Visibility = Visibility.Hidden;
            this.Path12.Visibility = Visibility.Hidden;
            this.button4.Visibility = Visibility.Hidden;
            this.Path13.Visibility = Visibility.Visible;
            this.Path14.Visibility = Visibility.Visible;
            this.Path15.Visibility = Visibility.Visible;
            this.button5.Visibility = Visibility.Visible;
        }
    }
}
