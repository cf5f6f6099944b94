/*
 * Recipe template editing screen that creates its own view model as the data context and hands
 * tree selections, picked items, new templates and saves to that view model's commands. The
 * code-behind itself only decides when the recipe type box may be edited, pushes pending grid
 * edits into the bound data, and detaches the control from its parent on close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base.BaseForm.ViewModel;
using AlneDor.Model;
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

        /// <summary>
        /// The object is stored in the view model's _recipeInfo, and the recipe type box stays
        /// locked until a node carrying a TmpRecipeEmr is selected or Add is clicked.
        /// </summary>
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
                // The command runs for every new value, including null or a node without a
                // TmpRecipeEmr, and the type box is only unlocked afterwards.
                this.frmRecipeTemplateViewModel.TreeItmeDoubleCheckCommand.Execute(e.NewValue);
                TreeNodeItem<TmpRecipeEmr> node = e.NewValue as TreeNodeItem<TmpRecipeEmr>;
                TmpRecipeEmr recipeEmr = node != null ? node.ItemInfo : null;
                if (recipeEmr != null)
                {
                    cbRecipeType.IsEnabled = true;
                }
            }
        }
        #endregion

        #region 明细
        /// <summary>
        /// 项目检索选中项目后加入明细
        /// </summary>
        private void addbsItem_KeyDownUpEvent(object sender, EventArgs e)
        {
            frmRecipeTemplateViewModel.AddItemCommand.Execute(addbsItem.SelectBsItemInfo);
        }
        #endregion

        #region 保存、关闭
        /// <summary>
        /// 保存：先提交正在输入的单元格（Click 在保存命令之前执行）
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Both the template grid and the Chinese drug grid are committed, so that a cell still
            // being typed reaches its row before the save logic reads it.
            drgTempRecipe.CommitEdit(DataGridEditingUnit.Row, true);
            ChineseItemDrugCells.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// 关闭：从所在容器中移去本界面
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, clicking close does nothing.
            if (this.Parent is Panel)
                (this.Parent as Panel).Children.Remove(this);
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
