/*
 * Hosts the dictionary maintenance view, bound to a new FrmDictionaryMaintainViewModel. A second
 * constructor builds the same view opened on tab 1. The back button publishes through the view
 * model, and then the control removes itself from its host panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Model.Parameter;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 字典维护界面
    /// </summary>
    public partial class FrmDictionaryMaintain1 : UserControl
    {
        #region 加载窗体
        FrmDictionaryMaintainViewModel _viewModel;
        /// <summary>
        /// 初始化 <see cref="FrmDictionaryMaintain1"/> 类的新实例.
        /// </summary>
        public FrmDictionaryMaintain1()
        {
            InitializeComponent();
            _viewModel = new ViewModel.SystemMaintenance.FrmDictionaryMaintainViewModel();
            this.DataContext = _viewModel;
        }

        public FrmDictionaryMaintain1(string str)
        {

            // Only the exact token "OpenNewDictionaryMaintain1" builds the view. The check comes
            // before InitializeComponent, so any other value returns with no XAML content and no
            // view model.
            if (str != "OpenNewDictionaryMaintain1")
            {
                return;
            }

            InitializeComponent();
            _viewModel = new ViewModel.SystemMaintenance.FrmDictionaryMaintainViewModel();
            // 出入库界面打开的维护：库存物品（新增的即为库存物品，列出库存物品）
            _viewModel.TabIndex = 1;
            this.DataContext = _viewModel;

        }
        #endregion


        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // IsSub is set only when the direct parent is a Grid. A Grid is also a Panel, so the
            // removal below still runs for it. SubPublish runs before removal whatever the parent
            // is.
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
            // An index of -1 clears the grid's selection. Assigning a new empty list, rather than
            // clearing the existing one, makes the LstRecipeLimit setter run.
            this.dgbsitem.SelectedIndex = -1;
            _viewModel.LstRecipeLimit = new List<BsRecipeLimit>();

        }

    }
}
