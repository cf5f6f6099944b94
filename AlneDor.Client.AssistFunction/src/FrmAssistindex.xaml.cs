/*
 * Hosts the assist-function menu page. Its data context is the shared AssistindexViewModel from
 * ViewModelManager. Clicking a module button swaps the content area for the control that the
 * module's EntityName resolves to, after the module's MenuId and HelpAddress are passed to that
 * control's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.AssistFunction;
using AlneDor.Client.AssistFunction;
using AlneDor.Config;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;

namespace AlneDor.Client.AssistFunction
{
    /// <summary>
    /// 辅助功能主页面
    /// </summary>
    public partial class FrmAssistindex : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmAssistindex()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.AssistindexViewModel;
        }

        /// <summary>
        /// 功能按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            // The area is cleared before the lookup, so a click whose sender or module resolves to
            // no control leaves the area empty rather than still showing the previous module.
            LayoutRootContent.Children.Clear();
            if (sender is FrameworkElement)
            {
                FrameworkElement elenent = sender as FrameworkElement;
                if (elenent.DataContext is DisplayModule)
                {
                    DisplayModule selectedModule = elenent.DataContext as DisplayModule;
                    FrameworkElement control = RoleModuleTreeHelper.SelectFrameworkElement(selectedModule.EntityName);

                    if (control != null)
                    {
                        // Only view models derived from ViewModelBase receive the menu id and help
                        // address; other controls are shown without them.
                        if (control.DataContext is ViewModelBase)
                        {
                            (control.DataContext as ViewModelBase).MenuId = selectedModule.MenuId;
                            (control.DataContext as ViewModelBase).HelpAddress = selectedModule.HelpAddress;
                        }
                        LayoutRootContent.Children.Add(control);
                    }
                }
            }
        }
    }
}
