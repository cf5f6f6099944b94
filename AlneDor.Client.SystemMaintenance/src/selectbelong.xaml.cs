/*
 * Dialog for picking one location from AllBsLocationList. Checking a row leaves it as the only
 * selected entry. It then rebuilds the visible BsLocationList from the full list, using the
 * narrowest area, region or province filter set in the view model. OK hands the selected rows back
 * through Tag.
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
    public partial class SelectBelong : Window
    {
        private FrmSelectBelongViewModel vm;
        public SelectBelong(object ID)
        {
            InitializeComponent();
            this.DataContext = vm = new FrmSelectBelongViewModel(ID);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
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

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var ByID = vm.AllBsLocationList.Where(t => t.ID == ((sender as CheckBox).DataContext as BsLocation).ID);
            // All rows are cleared first, and then every row with the clicked ID is marked. ByID
            // is evaluated only at ToList, so the clearing does not change which rows it finds.
            vm.AllBsLocationList.ForEach(t => t.IsSelect = false);
            ByID.ToList().ForEach(t => t.IsSelect = true);
            // A filter that is null or has ID 0 counts as unset, so the checks fall through to the
            // next one. For example, with Area ID 0 and Region ID 5, only locations with RegionId
            // 5 are kept.
            if (this.vm.Area != null && this.vm.Area.ID != 0)
            {
                this.vm.BsLocationList = vm.AllBsLocationList.Where(t => t.AreaId == this.vm.Area.ID).ToList();
            }
            else if (this.vm.Region != null && this.vm.Region.ID != 0)
            {
                this.vm.BsLocationList = vm.AllBsLocationList.Where(t => t.RegionId == this.vm.Region.ID).ToList();
            }
            else if (this.vm.Province != null && this.vm.Province.ID != 0)
            {
                this.vm.BsLocationList = vm.AllBsLocationList.Where(t => t.ProvinceId == this.vm.Province.ID).ToList();
            }
            else
            {
                // With no filter set, the visible list becomes a copy of the whole list.
                this.vm.BsLocationList = vm.AllBsLocationList.ToList();
            }
        }
    }
}
