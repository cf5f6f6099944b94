/*
 * Code-behind for a treatment screen. It creates its own FrmTreatmentViewMode, makes it the
 * DataContext and fills the diagnosis and assessment search boxes from the local cache. Pressing
 * Return in the diagnosis search box runs the view model's search command. A tree is expanded by
 * having the view model rebuild its node list with the expand flag set, and collapsed by walking
 * the rendered visual tree and clearing IsExpanded on each TreeViewItem found.
 */
using System.Windows; using System.Windows.Controls; using System.Collections.Generic; using System.Linq; using AlneDor.ViewModel.Treatment; using AlneDor.Client.Base.BaseControl;
using System.Windows.Input;
using System.Windows.Media; using System.Collections.ObjectModel;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmTreatment.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTreatment : UserControl
    {
        #region Vars
        FrmTreatmentViewMode _vm;
        #endregion

        #region cotr
        public FrmTreatment()
        {
            InitializeComponent();
            // The field and DataContext get the same instance, so the XAML bindings and the
            // handlers below act on one view model.
            this.DataContext = _vm = new FrmTreatmentViewMode();
            // 诊断、评估查询框的数据源（未给时每次输入都报错）
            searchBsdis.ItemsSource = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<AlneDor.Model.BsDis>();
            saControl.ItemsSource = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<AlneDor.Model.Assessment>();
            //设置诊断的初始焦点
            tabcontrolDiag.SelectedIndex = 0;
        }
        #endregion

        #region method
        private void SearchBsDisControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return triggers the search and other keys pass through; the sender control is
            // handed to the command as its parameter.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                _vm.SearchBsDisCommand.Execute(sender);
            }
        }

        /// <summary>
        /// 展开按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExpansion_Click(object sender, RoutedEventArgs e)
        {
            // Expansion replaces the whole bound node list with a freshly loaded one built with
            // true, rather than toggling the existing TreeViewItems.
            _vm.RecipePropertyNodeItemsList = _vm.LoadRecipeTreeView(true);
        }
        /// <summary>
        /// 树形图展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPatientOper_Click(object sender, RoutedEventArgs e)
        {
            // Same approach as the recipe tree: the patient tree's node list is reloaded with the
            // expand flag set.
            _vm.PropertyNodeItemsList = _vm.LoadTreeView(true);
        }
        /// <summary>
        /// 设置TreeView递归收缩展开
        /// </summary>
        /// <param name="element">TreeView</param>
        /// <param name="flag">true 展开 ; false 收缩</param>
        private void SetTreeViewItemIsExpanded(DependencyObject element, bool flag)
        {
            if (element == null)
                return;
            // Applying the template first creates the templated children, so the child count below
            // can see them.
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();
            int childCount = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is TreeViewItem)
                {
                    (child as TreeViewItem).IsExpanded = flag;
                }
                // Recursion goes into every child, not only TreeViewItems, so items nested inside
                // template elements and sub-items are reached too.
                SetTreeViewItemIsExpanded(child, flag);
            }
        }
        /// <summary>
        /// 收缩按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSynizesis_Click(object sender, RoutedEventArgs e)
        {
            SetTreeViewItemIsExpanded(tvwToothTmp, false);
        }

        private void btnPatientClose_Click(object sender, RoutedEventArgs e)
        {
            SetTreeViewItemIsExpanded(tvToothTmp, false);
        }
        #endregion
    }
}
