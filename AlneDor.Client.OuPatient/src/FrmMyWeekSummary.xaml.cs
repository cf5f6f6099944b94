/*
 * Hosts the weekly plan view with a new view model set to menu 6842, caps the start date picker at
 * the current time, and lets the user close the control or export the editor content as JPEG or
 * PDF.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using Microsoft.Win32;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 周计划 
    /// </summary>
    public partial class FrmMyWeekSummary : UserControl
    {
        public FrmMyWeekSummary()
        {
            this.InitializeComponent();
            FrmMyWeekSummaryViewModel vm = new FrmMyWeekSummaryViewModel();
            vm.MenuId = 6842;
            this.DataContext = vm;
            // Dates after the moment the control is built cannot be chosen in the start date
            // picker.
            dpStartTime.DisplayDateEnd = DateTime.Now;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.Filter = "图像.JPEG|*.JPEG|pdf格式.pdf|*.pdf";
            sf.RestoreDirectory = true;
            // FilterIndex is 1-based, so 2 preselects the PDF entry; after the dialog closes it
            // holds the user's choice.
            sf.FilterIndex = 2;
            if (sf.ShowDialog() == true)
            {
                if (sf.FilterIndex == 1)
                {
                    emrEditor.FileSaveAs(sf.FileName, EMRFormat.JPG, 0);
                }
                else
                    emrEditor.FileSaveAs(sf.FileName, EMRFormat.PDF, 0);
            }
        }
    }
}
