/*
 * Expiry-date query (效期查询) screen. Each Loaded event creates a new HuLimitDateViewModel, makes it
 * the DataContext and gives it a callback that removes this control from its parent Panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;

using AlneDor.Client.Base.BaseControl;

using AlneDor.Client.SystemMaintenance;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 效期查询
    /// </summary>
    public partial class VidSearch : UserControl
    {
        public VidSearch()
        {            
            InitializeComponent();
            // The view model is created on Loaded, not in the constructor, so every reload starts
            // from fresh view model state.
            this.Loaded += (sender, e)=>{
                HuLimitDateViewModel _huLimitDateVM = new HuLimitDateViewModel();
                _huLimitDateVM.ReturnPrewWindow = ReturnParentWindow;
                this.DataContext = _huLimitDateVM;
            };           
        }
        //UserControl的关闭事件
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The close button removes the control the same way ReturnParentWindow does; neither
            // acts if the parent is not a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        //效期查询的关闭事件
          private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
