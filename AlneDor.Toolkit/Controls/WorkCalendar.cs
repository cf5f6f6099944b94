using System;
using System.Collections.Generic;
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
    /// 点选某日即 SelectedDate，点选前后月的日期则翻到该月
    /// </summary>
    public class WorkCalendar : ListBox
    {
        /// <summary>
        /// 选中的日期
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(WorkCalendar),
                new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDateChanged));

        private DateTime _firstDayShown;

        public WorkCalendar()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(UniformGrid));
            grid.SetValue(UniformGrid.ColumnsProperty, 7);
            ItemsPanel = new ItemsPanelTemplate(grid);

            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.PaddingProperty, new Thickness(6, 4, 6, 4));
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Day"));
            text.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            border.AppendChild(text);
            ItemTemplate = new DataTemplate { VisualTree = border };

            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            // 不滚动：6 周的格子铺满整个日历，也就没有滚动条可点
            ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            ShowMonth(SelectedDate);
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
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
