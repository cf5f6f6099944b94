/*
 * Code-behind for a simplified treatment screen, set up like FrmTreatment. Here, pressing Return
 * in the diagnosis search box adds the typed illness to the current patient instead of running a
 * search command. The entry is written to the database first and then appended to the view model's
 * PatientGroupList, so the item in the list carries the ID the database returned. Expansion
 * reloads the recipe tree through the view model, and collapse walks the visual tree of
 * tvwToothTmp.
 */
using System.Windows; using System.Windows.Controls; using System.Collections.Generic; using System.Linq; using AlneDor.ViewModel.Treatment; using AlneDor.Client.Base.BaseControl;
using System.Windows.Input;
using System.Windows.Media; using System.Collections.ObjectModel;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmTreatmentSimple.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTreatmentSimple : UserControl
    {
        #region Vars
        FrmTreatmentSimpleViewModel vm;
        #endregion

        #region cotr
        public FrmTreatmentSimple()
        {
            InitializeComponent();
            this.DataContext = vm = new FrmTreatmentSimpleViewModel();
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
            if (e.Key == System.Windows.Input.Key.Return)
            {
                #region 添加慢性病

                // Any sender other than a SearchBsDisControl is ignored, so the cast below cannot
                // yield null.
                if (sender is SearchBsDisControl)
                {
                    SearchBsDisControl temp = sender as SearchBsDisControl;
                    // 诊断记在病人的这次就诊下，先要选了病人
                    if (vm.CurrentPatient == null)
                    {
                        AlneDor.Client.Base.FrmMessageRemind.Show("请先选择病人！", "系统提示");
                        return;
                    }

                    // Skips an illness already in the list and blank input; for example, pressing
                    // Return twice on the same name adds it only once. The whitespace test also
                    // stops a null TextContent before StartsWith below.
                    if (vm.PatientGroupList.Where(p => p.IllName == temp.TextContent).Any() || string.IsNullOrWhiteSpace(temp.TextContent))
                    {
                        return;
                    }

                    if (temp.TextContent.StartsWith("*")) //刑* 场景下不处理
                    {
                        return;
                    }

                    //保存到数据库
                    var item = new Model.OuPatientGroup() { IllName = temp.TextContent, PatientGroup = "", OuhosinfoId = vm.CurrentPatient.ID, XmlId = 0 };
                    // The ID returned by Add is stored before the item joins the list, so the list
                    // entry matches its database row.
                    item.ID = Config.Service.DBClientService.Add(item);

                    vm.PatientGroupList.Add(item);
                }

                #endregion

            }
        }



        /// <summary>
        /// 展开按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExpansion_Click(object sender, RoutedEventArgs e)
        {
            // As in FrmTreatment, expansion reloads the recipe node list with true instead of
            // touching the existing TreeViewItems.
            vm.RecipePropertyNodeItemsList = vm.LoadRecipeTreeView(true);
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
                // Recursion goes through every child, so TreeViewItems nested inside template
                // elements or under other items are reached as well.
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
            // Collapse works on the rendered tree, so it only reaches items whose containers
            // currently exist in the visual tree.
            SetTreeViewItemIsExpanded(tvwToothTmp, false);
        }

        #endregion
    }
}
