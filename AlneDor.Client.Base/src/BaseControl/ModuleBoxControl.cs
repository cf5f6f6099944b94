using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AlneDor.Model.Custom;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 模块快捷方式框：按标题列出模块，单击时执行PerformOperationCommand（参数为该模块）
    /// </summary>
    public class ModuleBoxControl : UserControl
    {
        private readonly ObservableCollection<DisplayModule> _obserDisplayModuleInfo = new ObservableCollection<DisplayModule>();

        public ModuleBoxControl()
        {
            ItemsControl items = new ItemsControl { ItemsSource = _obserDisplayModuleInfo };
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(WrapPanel));
            items.ItemsPanel = new ItemsPanelTemplate(panel);
            FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button));
            button.SetBinding(Button.ContentProperty, new Binding("Title"));
            button.SetValue(Button.MarginProperty, new Thickness(3));
            button.SetBinding(Button.CommandProperty, new Binding("PerformOperationCommand") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ModuleBoxControl), 1) });
            button.SetBinding(Button.CommandParameterProperty, new Binding());
            items.ItemTemplate = new DataTemplate { VisualTree = button };
            Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = items };
        }

        /// <summary>
        /// 显示的模块
        /// </summary>
        public ObservableCollection<DisplayModule> ObserDisplayModuleInfo
        {
            get { return _obserDisplayModuleInfo; }
        }

        /// <summary>
        /// 模块数据源
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ModuleBoxControl), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// 获取或设置模块数据源（DisplayModule的序列），内容复制到ObserDisplayModuleInfo
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ModuleBoxControl control = (ModuleBoxControl)d;
            control._obserDisplayModuleInfo.Clear();
            IEnumerable<DisplayModule> modules = e.NewValue as IEnumerable<DisplayModule>;
            if (modules == null) return;
            foreach (DisplayModule module in modules)
            {
                control._obserDisplayModuleInfo.Add(module);
            }
        }

        /// <summary>
        /// 打开模块的命令
        /// </summary>
        public static readonly DependencyProperty PerformOperationCommandProperty =
            DependencyProperty.Register("PerformOperationCommand", typeof(ICommand), typeof(ModuleBoxControl));

        /// <summary>
        /// 获取或设置单击模块时执行的命令，参数为DisplayModule
        /// </summary>
        public ICommand PerformOperationCommand
        {
            get { return (ICommand)GetValue(PerformOperationCommandProperty); }
            set { SetValue(PerformOperationCommandProperty, value); }
        }
    }
}
