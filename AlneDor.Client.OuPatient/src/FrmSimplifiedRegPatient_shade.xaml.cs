/*
 * A full-surface overlay that walks the user through a fixed series of steps, one per click. Each
 * numbered handler collapses the paths, text block and button of the current step and makes the
 * next step's set visible, so the steps can only advance in order from button1 to button9. The
 * named elements are the only state shared between handlers. Both the back button and the final
 * step's button close the overlay by removing it from its parent Panel.
 */
namespace AlneDor.Client.OuPatient
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using AlneDor.Client.Base;
    using AlneDor.Utilities;
    using AlneDor.Framework.Services;
    using AlneDor.ViewModel.OuPatient;

    /// <summary>
    /// FrmSimplifiedRegPatient_shade.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSimplifiedRegPatient_shade : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and assigns the named Path, TextBlock and button
        /// fields that every click handler touches, so it must run before any handler can fire.
        /// </summary>
        public FrmSimplifiedRegPatient_shade()
        {
            this.InitializeComponent();
        }

        #region 返回按钮事件
        /// <summary>
        /// Closes the overlay at any step. Removal only happens when the parent is a Panel; under
        /// any other parent, or with no parent, the click does nothing and the overlay stays on
        /// screen.
        /// </summary>
        private void button_back_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }
        #endregion

        #region 1
        /// <summary>
        /// Collapsing the button being clicked keeps each step from firing twice, because a
        /// collapsed element takes no input and no layout space. Whatever one handler makes
        /// visible, the next handler must collapse, or those elements stay on screen through later
        /// steps.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.Path1.Visibility = Visibility.Collapsed;
            this.Path2.Visibility = Visibility.Collapsed;
            this.TextBlock1.Visibility = Visibility.Collapsed;
            this.button1.Visibility = Visibility.Collapsed;

            this.Path3.Visibility = Visibility.Visible;
            this.Path4.Visibility = Visibility.Visible;
            this.TextBlock2.Visibility = Visibility.Visible;
            this.button2.Visibility = Visibility.Visible;
        }
        #endregion

        #region 2
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.Path3.Visibility = Visibility.Collapsed;
            this.Path4.Visibility = Visibility.Collapsed;
            this.TextBlock2.Visibility = Visibility.Collapsed;
            this.button2.Visibility = Visibility.Collapsed;

            this.Path5.Visibility = Visibility.Visible;
            this.Path6.Visibility = Visibility.Visible;
            this.TextBlock3.Visibility = Visibility.Visible;
            this.button3.Visibility = Visibility.Visible;
        }
        #endregion

        #region 3
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            this.Path5.Visibility = Visibility.Collapsed;
            this.Path6.Visibility = Visibility.Collapsed;
            this.TextBlock3.Visibility = Visibility.Collapsed;
            this.button3.Visibility = Visibility.Collapsed;

            this.Path7.Visibility = Visibility.Visible;
            this.Path8.Visibility = Visibility.Visible;
            this.TextBlock4.Visibility = Visibility.Visible;
            this.button4.Visibility = Visibility.Visible;
        }
        #endregion

        #region 4
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            this.Path7.Visibility = Visibility.Collapsed;
            this.Path8.Visibility = Visibility.Collapsed;
            this.TextBlock4.Visibility = Visibility.Collapsed;
            this.button4.Visibility = Visibility.Collapsed;

            this.Path9.Visibility = Visibility.Visible;
            this.Path10.Visibility = Visibility.Visible;
            this.TextBlock5.Visibility = Visibility.Visible;
            this.button5.Visibility = Visibility.Visible;
        }
        #endregion

        #region 5
        private void button5_Click(object sender, RoutedEventArgs e)
        {
            this.Path9.Visibility = Visibility.Collapsed;
            this.Path10.Visibility = Visibility.Collapsed;
            this.TextBlock5.Visibility = Visibility.Collapsed;
            this.button5.Visibility = Visibility.Collapsed;

            this.Path11.Visibility = Visibility.Visible;
            this.Path12.Visibility = Visibility.Visible;
            this.TextBlock6.Visibility = Visibility.Visible;
            this.button6.Visibility = Visibility.Visible;
        }
        #endregion

        #region 6
        /// <summary>
        /// This step shows four paths, Path13 to Path16, rather than two, so button7_Click has to
        /// collapse all four of them.
        /// </summary>
        private void button6_Click(object sender, RoutedEventArgs e)
        {
            this.Path11.Visibility = Visibility.Collapsed;
            this.Path12.Visibility = Visibility.Collapsed;
            this.TextBlock6.Visibility = Visibility.Collapsed;
            this.button6.Visibility = Visibility.Collapsed;

            this.Path13.Visibility = Visibility.Visible;
            this.Path14.Visibility = Visibility.Visible;
            this.Path15.Visibility = Visibility.Visible;
            this.Path16.Visibility = Visibility.Visible;
            this.TextBlock7.Visibility = Visibility.Visible;
            this.button7.Visibility = Visibility.Visible;
        }
        #endregion

        #region 7
        /// <summary>
        /// This step shows five paths, Path17 to Path21, and button8_Click collapses the same five.
        /// </summary>
        private void button7_Click(object sender, RoutedEventArgs e)
        {
            this.Path13.Visibility = Visibility.Collapsed;
            this.Path14.Visibility = Visibility.Collapsed;
            this.Path15.Visibility = Visibility.Collapsed;
            this.Path16.Visibility = Visibility.Collapsed;
            this.TextBlock7.Visibility = Visibility.Collapsed;
            this.button7.Visibility = Visibility.Collapsed;

            this.Path17.Visibility = Visibility.Visible;
            this.Path18.Visibility = Visibility.Visible;
            this.Path19.Visibility = Visibility.Visible;
            this.Path20.Visibility = Visibility.Visible;
            this.Path21.Visibility = Visibility.Visible;
            this.TextBlock8.Visibility = Visibility.Visible;
            this.button8.Visibility = Visibility.Visible;
        }
        #endregion

        #region 8
        /// <summary>
        /// The step shown here has button9, which closes the overlay instead of moving on to
        /// another step.
        /// </summary>
        private void button8_Click(object sender, RoutedEventArgs e)
        {
            this.Path17.Visibility = Visibility.Collapsed;
            this.Path18.Visibility = Visibility.Collapsed;
            this.Path19.Visibility = Visibility.Collapsed;
            this.Path20.Visibility = Visibility.Collapsed;
            this.Path21.Visibility = Visibility.Collapsed;
            this.TextBlock8.Visibility = Visibility.Collapsed;
            this.button8.Visibility = Visibility.Collapsed;

            this.Path22.Visibility = Visibility.Visible;
            this.Path23.Visibility = Visibility.Visible;
            this.TextBlock9.Visibility = Visibility.Visible;
            this.button9.Visibility = Visibility.Visible;
        }
        #endregion

        #region 9
        /// <summary>
        /// Removes the overlay the same way as the back button. No visibility is reset first, so if
        /// the same instance is added to a panel again, it still shows this last step.
        /// </summary>
        private void button9_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
