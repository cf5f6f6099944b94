/*
 * Dialog for choosing specialists, seeded with an ID string that is passed to
 * FrmSelectSpecialViewModel. OK returns the selected rows of BsSpecialistList through Tag with
 * DialogResult true. The window can be dragged by its border.
 */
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
    public partial class SelectSpecial : Window
    {
        private FrmSelectSpecialViewModel vm;
        public SelectSpecial(string bsSpecialistIDs)
        {
            InitializeComponent();
            this.DataContext = vm = new FrmSelectSpecialViewModel(bsSpecialistIDs);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // ToList fixes which rows the caller gets, so later changes to IsSelect do not change
            // the list's membership.
            this.Tag = vm.BsSpecialistList.Where(t => t.IsSelect).ToList();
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
