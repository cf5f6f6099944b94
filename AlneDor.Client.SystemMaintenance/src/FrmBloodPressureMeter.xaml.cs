/*
 * A screen whose DataContext is the FrmChangePasswordViewModel held by the shared ViewModelManager
 * instance, so its bindings resolve against that object. Back removes the control from a parent
 * Panel, and the ref button empties the number text box.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance; 
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmBloodPressureMeter : UserControl
    {
        public FrmBloodPressureMeter() 
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmChangePasswordViewModel;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// The KeyDown and Unloaded handlers have empty bodies, so these events do nothing here.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {             
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {             
        }

        /// <summary>
        /// 自动清零
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ref_Click(object sender, RoutedEventArgs e)
        {
            number.Text = "";
        }
    }
}
