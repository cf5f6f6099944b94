/*
 * Dialog for choosing login locations. The title, specialist IDs and location list passed in go
 * straight to FrmSelectLoginViewModel, which becomes the binding source. OK returns the rows of
 * AllBsLocationList marked as selected through Tag with DialogResult true, and Back closes without
 * setting either.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Model;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class SelectLogin : Window
    {
        private FrmSelectLoginViewModel vm;
        public SelectLogin(string strTitle, object bsSpecialistIDs, List<BsLocation> bsLocationList)
        {
            InitializeComponent();
            this.DataContext = vm = new FrmSelectLoginViewModel(strTitle, bsSpecialistIDs, bsLocationList);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // WPF allows DialogResult to be set only when the window was opened with ShowDialog.
            this.DialogResult = true;
            this.Tag = vm.AllBsLocationList.Where(t => t.IsSelect).ToList();
            this.Close();
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
