/*
 * Hosts a document query panel. Its view model gets a callback that opens the refund window
 * modally, both date pickers default to today once the panel loads, and the back button detaches
 * the panel from its host.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.OuPatient.Nursestationes;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmDocumentQuery : UserControl
    {
        FrmDocumentQueryViewModel _documentViewModel = null;
        public FrmDocumentQuery()
        {
            InitializeComponent();
            _documentViewModel = new FrmDocumentQueryViewModel();
            // The view model calls this action rather than creating the window itself; ShowDialog
            // blocks until the refund window closes.
            _documentViewModel.OpenFrmChangRefund = new Action(OpenFrmChangRefund);
            this.DataContext = _documentViewModel;
            this.Loaded+=new RoutedEventHandler(FrmDocumentQuery_Loaded);
        }
        void FrmDocumentQuery_Loaded(object sender, RoutedEventArgs e)
        {
            this.dpStartTime.SelectedDate = DateTime.Now.Date;
            this.dpEndTime.SelectedDate = DateTime.Now.Date;
        }
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Removal happens only when the host is a Panel; under any other parent the back
            // button does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void OpenFrmChangRefund()
        {
            FrmChangRefund frmchangRefund = new FrmChangRefund();
            frmchangRefund.ShowDialog();
        }
        
    }
}
