/*
 * A user control for earlier records that binds to the shared ViewModelManager view model, asks it
 * to load on each Loaded event and removes itself from its parent Panel on back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmBeforeHistory : UserControl
    {
        public FrmBeforeHistory()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmBeforeHistoryViewModel;
        }

        /// <summary>
        /// 界面加载后读取所选病人的既往病历
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the control is re-added to the visual tree, so each
            // showing reloads.
            ViewModelManager.Instance.FrmBeforeHistoryViewModel.UserControlLoadedCommand.Execute(null);
        }
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

    }
}
