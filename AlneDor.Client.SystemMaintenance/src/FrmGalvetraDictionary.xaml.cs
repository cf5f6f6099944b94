/*
 * Hosts a user control bound to a FrmGalvetraDictionaryViewModel kept in a field so the back
 * button can reach it. Going back calls SubPublish on the view model, then detaches the control
 * from its panel.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmGalvetraDictionary.xaml 的交互逻辑
    /// </summary>
    public partial class FrmGalvetraDictionary : UserControl
    {
        private FrmGalvetraDictionaryViewModel _viewModel;

        public FrmGalvetraDictionary()
        {
            InitializeComponent();
            _viewModel = new FrmGalvetraDictionaryViewModel();
            DataContext = _viewModel;
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Grid is itself a Panel, so a Grid parent gets IsSub set before SubPublish and is
            // then removed from by the next check too.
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
            // Setting -1 clears the grid's selection without touching its items.
            dgbsitem.SelectedIndex = -1;
        }
    }
}
