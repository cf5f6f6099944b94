/*
 * A user control for querying documents, with a view model created in the constructor as its data
 * context. When the control loads, both date pickers are set to today. The back button removes the
 * control from its parent panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
	public partial class FrmDocumentQuery : UserControl
	{
        FrmDocumentQueryViewModel frmDocumentQueryViewModel;

		public FrmDocumentQuery()
		{
			// Required to initialize variables
			InitializeComponent();
            frmDocumentQueryViewModel = new FrmDocumentQueryViewModel();
            this.DataContext = frmDocumentQueryViewModel;

            this.Loaded += new RoutedEventHandler(FrmDocumentQuery_Loaded);
		}

        private void FrmDocumentQuery_Loaded(object sender, RoutedEventArgs e)
        {
            // Both pickers get today's date at midnight, so the default range covers only the
            // current day.
            this.dpStartTime.SelectedDate = DateTime.Now.Date;
            this.dpEndTime.SelectedDate = DateTime.Now.Date;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, the control stays where it is.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
