/*
 * Shows a map page in an embedded browser, seeded with the current hospital's address and
 * coordinates, and takes back whatever location the page's script reports. The constructor builds
 * the URL, the window's Loaded handler sets ObjectForScriptingHelper as the scripting object, and
 * the browser's Loaded handler navigates to the URL. When the page script calls GetMapAddress, the
 * helper writes the address and coordinates into the shared view model's CurrentHospital and
 * closes the dialog. The window can be dragged with the left mouse button.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Resources;
using AlneDor.Client.Base;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;

namespace AlneDor.Client.SystemMaintenance
{
	public partial class ClinicMap:Window
	{
        public FrmClinicInfoViewModel VmModel;
       //地图访问路径
        private string str = "";
       
       public ClinicMap(FrmClinicInfoViewModel vmModel)
       {
           this.InitializeComponent();
           VmModel = vmModel;
           // Only the address is URL-escaped, with null turned into an empty string. Longitude and
           // latitude are appended as they are.
           if (vmModel.CurrentHospital != null)
               str = "http://map.example/map/Tagging?address=" + Uri.EscapeDataString(vmModel.CurrentHospital.Address ?? "") + "&lng=" + vmModel.CurrentHospital.ClinicLng + "&lat=" + vmModel.CurrentHospital.ClinicLat;
       }

       private void MapBrowser_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any navigation exception is swallowed, which leaves the window open with a blank
                // browser.
                MapBrowser.Navigate(str);
                
            }
            catch (Exception)
            {
            }
        }
       
        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is valid only while the left button is down, so this check keeps it
                // from throwing.
                this.DragMove();
            } 
        }

        private void ClinicMap_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Set once the window has loaded, so script on the map page can reach GetMapAddress
            // through window.external.
            ObjectForScriptingHelper obj = new ObjectForScriptingHelper(this);
            MapBrowser.ObjectForScripting = obj;
        }
       
	}
     /// <summary>
     /// The WebBrowser control requires its ObjectForScripting to be COM-visible.
     /// </summary>
     [ComVisible(true)]
    public class ObjectForScriptingHelper
    {
        private ClinicMap mainWindow;
        private FrmClinicInfoViewModel _vm;

        public ObjectForScriptingHelper(ClinicMap main)
        {
            mainWindow = main;
            // Holds the same view model instance the calling form passed to ClinicMap, so its
            // changes are seen by that form.
            _vm = mainWindow.VmModel;
        }

        public void GetMapAddress(string address,string lng,string lat)
        {
            _vm.CurrentHospital.ClinicLng = lng;
            _vm.CurrentHospital.ClinicLat = lat;
            _vm.CurrentHospital.Address = address;
            // The fields are written to the current object first, so the deep clone that replaces
            // it carries the new address and coordinates.
            _vm.CurrentHospital = _vm.CurrentHospital.DeepClone() as uspBsHospitalQry;
            FrmMessageRemind.Show("地图标记成功！", "提示");
            // Closing the window ends the caller's ShowDialog.
            mainWindow.Close();
        }
    }
}
