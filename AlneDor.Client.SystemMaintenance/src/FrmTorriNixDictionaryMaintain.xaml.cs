/*
 * Hosts a user control bound to a FrmTorriNixDictionaryMaintainViewModel, built either directly or
 * through a string-taking constructor used when opened from elsewhere. Going back calls SubPublish
 * on the view model and then detaches the control from its panel.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using Application = System.Windows.Application;
using AlneDor.Model;
using System.Collections.Generic;
using UserControl = System.Windows.Controls.UserControl;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmTorriNixDictionaryMaintain.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTorriNixDictionaryMaintain : UserControl
    {
        private FrmTorriNixDictionaryMaintainViewModel _viewModel;

        public FrmTorriNixDictionaryMaintain()
        {
            InitializeComponent();
            _viewModel = new FrmTorriNixDictionaryMaintainViewModel();
            DataContext = _viewModel;
        }

        //从外面打开的默认窗体
        public FrmTorriNixDictionaryMaintain(string str)
        {
            // Only this exact string builds the XAML content and view model; any other value
            // returns without calling InitializeComponent, leaving _viewModel unset.
            if (str == "OpenNewDictionaryMaintain1")
            {
                InitializeComponent();
                _viewModel = new FrmTorriNixDictionaryMaintainViewModel();
                DataContext = _viewModel;
            }
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // A Grid parent, itself a Panel, marks the view model with IsSub before SubPublish and
            // is also removed from below.
            if (Parent is Grid)
            {
                _viewModel.IsSub = true;
            }
            _viewModel.SubPublish();
            if (Parent is Panel)
            {
                ((Panel)Parent).Children.Remove(this);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                
            }
        }

        private void txtUperLine_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the selection and giving LstRecipeLimit a new empty list resets both the
            // grid and the recipe limit list.
            dgbsitem.SelectedIndex = -1;
            _viewModel.LstRecipeLimit = new List<BsRecipeLimit>();
        }
    }
}
