using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.AssistFunction
{
    public partial class SalaryItemName : UserControl
    {
        public SalaryItemName()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close and cancel both remove this control from its parent Panel. If hosted
            // elsewhere, nothing happens.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        { }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
