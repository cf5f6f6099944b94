/*
 * A user control that uses a new FrmExecuteViewModel as its data context. Its back button removes
 * it from the parent panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
	public partial class FrmExecute : UserControl
	{
		public FrmExecute()
		{
			// Required to initialize variables
			InitializeComponent();
            this.DataContext = new FrmExecuteViewModel();
		}

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The removal happens only when the parent is a Panel; otherwise the click does
            // nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
