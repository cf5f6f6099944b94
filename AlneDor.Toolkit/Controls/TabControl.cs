using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 可关闭选项卡的 TabControl：订阅了 TabItemClosing 时，每个选项卡标题带关闭按钮，
    /// 关闭前引发 TabItemClosing，未取消则移除该选项卡
    /// </summary>
    public class TabControl : System.Windows.Controls.TabControl
    {
        private static readonly DataTemplate CloseableHeaderTemplate = CreateCloseableHeaderTemplate();

        /// <summary>
        /// 选项卡关闭前引发；设置 Cancel 可阻止关闭
        /// </summary>
        public event EventHandler<TabItemCancelEventArgs> TabItemClosing;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            TabItem tabItem = element as TabItem;
            if (tabItem != null && TabItemClosing != null && tabItem.HeaderTemplate == null)
                tabItem.HeaderTemplate = CloseableHeaderTemplate;
        }

        /// <summary>
        /// 关闭选项卡：引发 TabItemClosing，未取消则从 Items 或 ItemsSource 中移除
        /// </summary>
        private void CloseTabItem(TabItem tabItem)
        {
            TabItemCancelEventArgs args = new TabItemCancelEventArgs(tabItem);
            if (TabItemClosing != null)
                TabItemClosing(this, args);
            if (args.Cancel)
                return;

            object item = ItemContainerGenerator.ItemFromContainer(tabItem);
            if (ItemsSource == null)
                Items.Remove(item);
            else if (ItemsSource is IList)
                ((IList)ItemsSource).Remove(item);
        }

        private static void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is TabItem))
                element = VisualTreeHelper.GetParent(element);
            TabItem tabItem = element as TabItem;
            if (tabItem == null)
                return;
            TabControl tabControl = ItemsControl.ItemsControlFromItemContainer(tabItem) as TabControl;
            if (tabControl != null)
                tabControl.CloseTabItem(tabItem);
            e.Handled = true;
        }

        /// <summary>
        /// 标题模板：标题内容右侧加一个关闭按钮
        /// </summary>
        private static DataTemplate CreateCloseableHeaderTemplate()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));

            FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(DockPanel.DockProperty, Dock.Right);
            button.SetValue(ContentControl.ContentProperty, "×");
            button.SetValue(FrameworkElement.MarginProperty, new Thickness(6, 0, 0, 0));
            button.SetValue(Control.PaddingProperty, new Thickness(2, 0, 2, 0));
            button.SetValue(Control.BackgroundProperty, Brushes.Transparent);
            button.SetValue(Control.BorderThicknessProperty, new Thickness(0));
            button.SetValue(FrameworkElement.ToolTipProperty, "关闭");
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnCloseButtonClick));
            panel.AppendChild(button);

            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding());
            // 选项卡的 HeaderStringFormat（如 yyyy-MM-dd）在换了标题模板后仍用于标题
            presenter.SetBinding(ContentPresenter.ContentStringFormatProperty, new Binding("HeaderStringFormat") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(TabItem), 1) });
            presenter.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            panel.AppendChild(presenter);

            DataTemplate template = new DataTemplate { VisualTree = panel };
            template.Seal();
            return template;
        }
    }

    /// <summary>
    /// 选项卡关闭前事件的参数
    /// </summary>
    public class TabItemCancelEventArgs : CancelEventArgs
    {
        public TabItemCancelEventArgs(TabItem tabItem)
        {
            TabItem = tabItem;
        }

        /// <summary>
        /// 要关闭的选项卡
        /// </summary>
        public TabItem TabItem { get; private set; }
    }
}
