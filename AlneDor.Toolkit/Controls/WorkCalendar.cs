using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace AlneDor.Toolkit
{
    /// <summary>
    /// 月历：按周排列所选日期所在月份的 6 周（含前后月的日期），每格的数据即该日的 DateTime；
    /// 点选某日即 SelectedDate，点选前后月的日期则翻到该月；格中日期下面列出 DayItems 中该日的项
    /// </summary>
    public class WorkCalendar : ListBox
    {
        /// <summary>
        /// 选中的日期
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(WorkCalendar),
                new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDateChanged));

        /// <summary>
        /// 各日的项：键为日期（只看日期部分），值为该日的项（IEnumerable）；整个换掉即重新显示
        /// </summary>
        public static readonly DependencyProperty DayItemsProperty =
            DependencyProperty.Register("DayItems", typeof(IDictionary), typeof(WorkCalendar), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 日期格中各项的模板
        /// </summary>
        public static readonly DependencyProperty DayItemTemplateProperty =
            DependencyProperty.Register("DayItemTemplate", typeof(DataTemplate), typeof(WorkCalendar), new FrameworkPropertyMetadata(null));

        private DateTime _firstDayShown;

        public WorkCalendar()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(UniformGrid));
            grid.SetValue(UniformGrid.ColumnsProperty, 7);
            ItemsPanel = new ItemsPanelTemplate(grid);

            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.PaddingProperty, new Thickness(6, 4, 6, 4));
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Day"));
            text.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            text.SetValue(DockPanel.DockProperty, Dock.Top);
            panel.AppendChild(text);
            // 日期下面：DayItems 中该日的项，用 DayItemTemplate 显示，格子放不下时可滚动
            FrameworkElementFactory scroll = new FrameworkElementFactory(typeof(ScrollViewer));
            scroll.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scroll.SetValue(FocusableProperty, false);
            FrameworkElementFactory dayItems = new FrameworkElementFactory(typeof(ItemsControl));
            dayItems.SetValue(FocusableProperty, false);
            MultiBinding itemsBinding = new MultiBinding { Converter = new DayItemsConverter() };
            itemsBinding.Bindings.Add(new Binding());
            itemsBinding.Bindings.Add(new Binding("DayItems") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(WorkCalendar), 1) });
            dayItems.SetBinding(ItemsControl.ItemsSourceProperty, itemsBinding);
            dayItems.SetBinding(ItemsControl.ItemTemplateProperty,
                new Binding("DayItemTemplate") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(WorkCalendar), 1) });
            scroll.AppendChild(dayItems);
            panel.AppendChild(scroll);
            border.AppendChild(panel);
            ItemTemplate = new DataTemplate { VisualTree = border };

            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            // 日历本身不滚动：6 周的格子铺满整个日历（格内的项放不下时由格子自己滚动）
            ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            ShowMonth(SelectedDate);
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public IDictionary DayItems
        {
            get { return (IDictionary)GetValue(DayItemsProperty); }
            set { SetValue(DayItemsProperty, value); }
        }

        public DataTemplate DayItemTemplate
        {
            get { return (DataTemplate)GetValue(DayItemTemplateProperty); }
            set { SetValue(DayItemTemplateProperty, value); }
        }

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WorkCalendar)d).ShowMonth(((DateTime)e.NewValue).Date);
        }

        /// <summary>
        /// 显示 date 所在月份（已显示时不重建），并选中 date
        /// </summary>
        private void ShowMonth(DateTime date)
        {
            DateTime firstOfMonth = new DateTime(date.Year, date.Month, 1);
            DateTime firstDay = firstOfMonth.AddDays(-(int)firstOfMonth.DayOfWeek);
            if (firstDay != _firstDayShown || Items.Count == 0)
            {
                _firstDayShown = firstDay;
                List<DateTime> days = new List<DateTime>();
                for (int i = 0; i < 42; i++)
                    days.Add(firstDay.AddDays(i));
                ItemsSource = days;
            }
            SelectedItem = date;
        }

        /// <summary>
        /// 日历里只有点在日期格上的按下和双击才往下传：格子之外的空白处没有日期
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!IsOnDay(e))
                e.Handled = true;
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (IsOnDay(e))
                base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// 按在日期格上，或按在日历之外（如它的右键菜单）
        /// </summary>
        private bool IsOnDay(MouseButtonEventArgs e)
        {
            Visual source = e.OriginalSource as Visual;
            return source == null || !IsAncestorOf(source) || ContainerFromElement(this, source) != null;
        }

        /// <summary>
        /// 右键按在格中带自己右键菜单的项上时不改选日期：开的是该项的菜单，用不着选中那天
        /// （改选日期时绑定方可能重新加载 DayItems，菜单所指的项随之被换掉）
        /// </summary>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (IsOnItemWithMenu(e))
                e.Handled = true;
            base.OnPreviewMouseRightButtonDown(e);
        }

        /// <summary>
        /// 按在日期格内某个带右键菜单的元素（如 DayItemTemplate 显示的项）上
        /// </summary>
        private bool IsOnItemWithMenu(MouseButtonEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            DependencyObject day = element == null ? null : ContainerFromElement(this, element);
            if (day == null)
                return false;
            while (element != null && element != day)
            {
                if (ContextMenuService.GetContextMenu(element) != null)
                    return true;
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is DateTime)
            {
                DateTime date = (DateTime)SelectedItem;
                if (date.Month != SelectedDate.Month || date.Year != SelectedDate.Year)
                    Dispatcher.BeginInvoke(new Action(() => SelectedDate = date));
                else
                    SelectedDate = date;
            }
        }

        /// <summary>
        /// 日期格的项：DayItems 中该日（只看日期部分）的值，没有则为空
        /// </summary>
        private class DayItemsConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                IDictionary items = values[1] as IDictionary;
                if (!(values[0] is DateTime) || items == null)
                    return null;
                DateTime date = ((DateTime)values[0]).Date;
                return items.Contains(date) ? items[date] as IEnumerable : null;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// 带右键菜单（新增、复制全部、粘贴、删除全部）的月历；菜单项引发对应事件，NewValue 为选中的日期
    /// </summary>
    public class WorkCalendarEx : WorkCalendar
    {
        public static readonly RoutedEvent AddClickEvent = RegisterClickEvent("AddClick");
        public static readonly RoutedEvent CopyAllClickEvent = RegisterClickEvent("CopyAllClick");
        public static readonly RoutedEvent PasteClickEvent = RegisterClickEvent("PasteClick");
        public static readonly RoutedEvent DeleteAllClickEvent = RegisterClickEvent("DeleteAllClick");

        public WorkCalendarEx()
        {
            ContextMenu menu = new ContextMenu();
            menu.Items.Add(CreateMenuItem("新增", AddClickEvent));
            menu.Items.Add(CreateMenuItem("复制全部", CopyAllClickEvent));
            menu.Items.Add(CreateMenuItem("粘贴", PasteClickEvent));
            menu.Items.Add(CreateMenuItem("删除全部", DeleteAllClickEvent));
            ContextMenu = menu;
        }

        /// <summary>
        /// 新增
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> AddClick
        {
            add { AddHandler(AddClickEvent, value); }
            remove { RemoveHandler(AddClickEvent, value); }
        }

        /// <summary>
        /// 复制全部
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> CopyAllClick
        {
            add { AddHandler(CopyAllClickEvent, value); }
            remove { RemoveHandler(CopyAllClickEvent, value); }
        }

        /// <summary>
        /// 粘贴
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> PasteClick
        {
            add { AddHandler(PasteClickEvent, value); }
            remove { RemoveHandler(PasteClickEvent, value); }
        }

        /// <summary>
        /// 删除全部
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> DeleteAllClick
        {
            add { AddHandler(DeleteAllClickEvent, value); }
            remove { RemoveHandler(DeleteAllClickEvent, value); }
        }

        private static RoutedEvent RegisterClickEvent(string name)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<object>), typeof(WorkCalendarEx));
        }

        private MenuItem CreateMenuItem(string header, RoutedEvent routedEvent)
        {
            MenuItem menuItem = new MenuItem { Header = header };
            menuItem.Click += (sender, e) =>
                RaiseEvent(new RoutedPropertyChangedEventArgs<object>(null, SelectedDate, routedEvent));
            return menuItem;
        }
    }
}
