/*
 * A dictionary maintenance user control that holds one FrmDictionaryMaintainViewModel as its data
 * context. Closing through the back border sets the view model's IsSub flag when hosted in a Grid,
 * calls SubPublish, and then removes the control from its parent panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmDictionaryMaintain : UserControl
    {
        private FrmDictionaryMaintainViewModel _viewModel;
        public FrmDictionaryMaintain()
        {
            InitializeComponent();
            _viewModel = new FrmDictionaryMaintainViewModel();
            DataContext = _viewModel;
        }
        /// <summary>
        /// Only the argument OpenNewDictionaryMaintain1 builds the visual tree and view model,
        /// matching the parameterless constructor.
        /// </summary>
        public FrmDictionaryMaintain(string str)
        {
            switch (str)
            {
                case "OpenNewDictionaryMaintain1":
                    InitializeComponent();
                    _viewModel = new FrmDictionaryMaintainViewModel();
                    DataContext = _viewModel;
                    break;
            }
        }
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // A Grid is also a Panel, so when this flag is set the removal below still runs.
            if (this.Parent is Grid)
            {
                _viewModel.IsSub = true;
            }
            _viewModel.SubPublish();
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
             
            }
        }

        private void txtUperLine_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting the index to -1 clears the selection in dgbsitem.
            dgbsitem.SelectedIndex = (-1);
        }
    }

}
