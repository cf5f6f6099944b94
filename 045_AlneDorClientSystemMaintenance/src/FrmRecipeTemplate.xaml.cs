using System.Windows;
using System.Windows.Controls;
using AlneDor.Model.Framework;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmRecipeTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class FrmRecipeTemplate : UserControl
    {
        FrmRecipeTemplateViewModel frmRecipeTemplateViewModel;

        #region 成员
        public FrmRecipeTemplate()
        {
            InitializeComponent();
            this.DataContext = frmRecipeTemplateViewModel = new FrmRecipeTemplateViewModel();
        }

        public FrmRecipeTemplate(object obj)
        {
            InitializeComponent();
            cbRecipeType.IsEnabled = false;
            this.DataContext = frmRecipeTemplateViewModel = new FrmRecipeTemplateViewModel();
            frmRecipeTemplateViewModel._recipeInfo = obj;
        }
        #endregion

        #region 公共

        #region 树图
        private void tvwToothTmp_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView treeView = sender as TreeView;
            if (treeView != null)
            {
                this.frmRecipeTemplateViewModel.TreeItmeDoubleCheckCommand.Execute(e.NewValue);
                TreePropertyNodeItem node = e.NewValue as TreePropertyNodeItem;
                Model.TmpRecipeEmr recipeEmr = node != null ? node.TmpRecipeEmrInfo : null;
                if (recipeEmr != null)
                {
                    cbRecipeType.IsEnabled = true;
                }
            }
        }
        #endregion

        #region 增加模板
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            cbRecipeType.IsEnabled = true;
            frmRecipeTemplateViewModel.AddCommand.Execute(null);
        }
        #endregion

        #endregion
    }
}
