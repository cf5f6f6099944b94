/*
 * Shows one module view at a time in LayoutRootContent: a radio button click clears the panel,
 * looks up a view by the clicked button's DisplayModule EntityName, hands that module's MenuId and
 * HelpAddress to the view's ViewModelBase, then adds the view. The data context comes from the
 * shared view model manager.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base.BaseControl;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Model.Custom;
using AlneDor.Config;
using System.Windows.Interop;

namespace AlneDor.Client.HuRmSystem
{
    public partial class Inventoryindex : UserControl
    {
        public Inventoryindex()
        {
            InitializeComponent();
            this.DataContext = AlneDor.ViewModel.HuRmSystem.ViewModelManager.Instance.InventoryindexViewModel;
        }

        #region 事件
        /// <summary>
        /// 被宿主移走（切换模块）时也移走其中的界面，使它们随后卸载（如物品出库退订物品申领的导入）；
        /// 卸载事件先到本界面再到其中的界面
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A null Parent means the host has removed this control, so the hosted view is
            // detached as well; an unload while still parented keeps it.
            if (Parent == null)
                LayoutRootContent.Children.Clear();
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first means a sender without a DisplayModule, or a lookup returning null,
            // leaves the panel empty.
            LayoutRootContent.Children.Clear();
            if (sender is FrameworkElement)
            {
                FrameworkElement fra = sender as FrameworkElement;
                if (fra.DataContext is DisplayModule)
                {
                    DisplayModule dm = fra.DataContext as DisplayModule;
                    FrameworkElement fe = Config.RoleModuleTreeHelper.SelectFrameworkElement(dm.EntityName);
                    if (fe != null)
                    {
                        // Only views whose data context is a ViewModelBase receive the menu id and
                        // help address; others are added unchanged.
                        if (fe.DataContext is ViewModelBase)
                        {
                            ViewModelBase vb = fe.DataContext as ViewModelBase;
                            vb.MenuId = dm.MenuId;
                            vb.HelpAddress = dm.HelpAddress;
                        }
                        LayoutRootContent.Children.Add(fe);
                    }
                }
            }
        }
        #endregion
    }
}
