using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlneDor.ViewModel.SystemMaintenance;


namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 权限设置
    /// </summary>
    public partial class FrmJurisdictionSet : UserControl
    {
        #region 变量
        /// <summary>
        /// The _view model
        /// </summary>
        private FrmJurisdictionSetViewModel _viewModel;
        #endregion

        #region 控件初始化
        /// <summary>
        /// Initializes a new instance of the <see cref="FrmJurisdictionSet" /> class.
        /// </summary>
        public FrmJurisdictionSet()
        {
            InitializeComponent();
            // Uses the instance held by ViewModelManager rather than creating a new view model.
            _viewModel = ViewModelManager.Instance.FrmJurisdictionSetViewModel;
            this.DataContext = _viewModel;
            this.Loaded += (sender, e) =>
            {
                // Focus() only succeeds on a focusable element, so Focusable is set first. This is
                // done on Loaded because the control must be in the tree to take focus.
                this.Focusable = true;
                this.Focus();
            };
        }
        #endregion

        #region 事件
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnSynizesis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnSynizesis_Click(object sender, RoutedEventArgs e)
        {
            SetTreeViewItemIsExpanded(tvDemo, false);
        }

        /// <summary>
        /// Handles the Click event of the btnExpansion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void btnExpansion_Click(object sender, RoutedEventArgs e)
        {
            SetTreeViewItemIsExpanded(tvDemo, true);
        }

        /// <summary>
        /// 依赖对象的树的节点展开合并
        /// </summary>
        /// <param name="element">The element.</param>
        private void SetTreeViewItemIsExpanded(DependencyObject element, bool flag)
        {
            if (element == null)
                return;

            // Applying the template first creates the templated visual children, which
            // GetChildrenCount would otherwise not yet see.
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();

            // Only elements already present in the visual tree at this moment are reached.
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                // Only TreeViewItem nodes change, but the walk still descends through every other
                // element to reach nested items.
                if (child is TreeViewItem)
                {
                    (child as TreeViewItem).IsExpanded = flag;
                }
                SetTreeViewItemIsExpanded(child, flag);
            }
        }
        #endregion
    }
}
