/*
 * Dialog for choosing one admin from BsUserList, which the view model builds from the ID passed
 * in. Checking a row clears every other row. OK hands the rows still selected back through Tag
 * with DialogResult true, while Back closes without setting either.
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
    /// <summary>
    /// 选择
    /// </summary>
    public partial class SelectAdmin : Window
    {
        private FrmSelectAdminViewModel vm;
        public SelectAdmin(object ID)
        {
            InitializeComponent();
            this.DataContext = vm = new FrmSelectAdminViewModel(ID);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // Tag holds a new list of the selected BsUser rows, and the caller reads it once
            // ShowDialog returns true.
            this.Tag = vm.BsUserList.Where(t => t.IsSelect).ToList();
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
                // DragMove throws unless the left button is down, which is why the button state is
                // checked first.
                this.DragMove();
            }
        }

        /// <summary>
        /// Single choice: the clicked row is set to true and every admin whose ID differs from it
        /// is cleared.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The query is lazy and runs in the loop below. Rows that share the clicked row's ID
            // stay selected. The handler expects sender to be a CheckBox whose DataContext is a
            // BsUser.
            var ByIn = vm.BsUserList.Where(t => t.ID != ((sender as CheckBox).DataContext as BsUser).ID);
            ((sender as CheckBox).DataContext as BsUser).IsSelect = true;
            foreach (var item in ByIn)
            {
                item.IsSelect = false;
            }
            this.vm.SearchString = vm.SearchString;//筛选科室登录重新刷新登录地
        }
    }
}
