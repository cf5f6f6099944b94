using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 牙位选择：十字格显示左上、右上、左下、右下四个象限的牙位；单击展开编辑框（IsChecked为true），
    /// 点到别处收起；收起时触发ColsedClick
    /// </summary>
    public class ToothSelectControl : UserControl
    {
        private readonly Popup _popup;

        public ToothSelectControl()
        {
            Grid cross = MakeGrid();
            AddText(cross, LeftTopTextProperty, 0, 0, false);
            AddText(cross, RightTopTextProperty, 0, 1, false);
            AddText(cross, LeftBottonTextProperty, 1, 0, false);
            AddText(cross, RightBottonTextProperty, 1, 1, false);
            Border border = new Border { Child = cross, Background = Brushes.Transparent, MinWidth = 60, MinHeight = 30, Cursor = Cursors.Hand };
            border.MouseLeftButtonUp += (s, e) => IsChecked = !IsChecked;

            Grid edit = MakeGrid();
            AddText(edit, LeftTopTextProperty, 0, 0, true);
            AddText(edit, RightTopTextProperty, 0, 1, true);
            AddText(edit, LeftBottonTextProperty, 1, 0, true);
            AddText(edit, RightBottonTextProperty, 1, 1, true);
            _popup = new Popup
            {
                PlacementTarget = border,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border { Background = SystemColors.WindowBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1), Padding = new Thickness(3), Child = edit }
            };
            _popup.Closed += (s, e) => RaiseEvent(new RoutedEventArgs(ColsedClickEvent, this));
            _popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { Source = this, Mode = BindingMode.TwoWay });

            Grid root = new Grid();
            root.Children.Add(border);
            root.Children.Add(_popup);
            Content = root;
        }

        #region 依赖属性
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ToothSelectControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 获取或设置是否展开编辑
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly DependencyProperty LeftTopTextProperty = RegisterText("LeftTopText");
        public static readonly DependencyProperty RightTopTextProperty = RegisterText("RightTopText");
        public static readonly DependencyProperty LeftBottonTextProperty = RegisterText("LeftBottonText");
        public static readonly DependencyProperty RightBottonTextProperty = RegisterText("RightBottonText");

        /// <summary>
        /// 左上象限牙位
        /// </summary>
        public string LeftTopText
        {
            get { return (string)GetValue(LeftTopTextProperty); }
            set { SetValue(LeftTopTextProperty, value); }
        }

        /// <summary>
        /// 右上象限牙位
        /// </summary>
        public string RightTopText
        {
            get { return (string)GetValue(RightTopTextProperty); }
            set { SetValue(RightTopTextProperty, value); }
        }

        /// <summary>
        /// 左下象限牙位
        /// </summary>
        public string LeftBottonText
        {
            get { return (string)GetValue(LeftBottonTextProperty); }
            set { SetValue(LeftBottonTextProperty, value); }
        }

        /// <summary>
        /// 右下象限牙位
        /// </summary>
        public string RightBottonText
        {
            get { return (string)GetValue(RightBottonTextProperty); }
            set { SetValue(RightBottonTextProperty, value); }
        }

        private static DependencyProperty RegisterText(string name)
        {
            return DependencyProperty.Register(name, typeof(string), typeof(ToothSelectControl), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        }
        #endregion

        /// <summary>
        /// 编辑框收起事件
        /// </summary>
        public static readonly RoutedEvent ColsedClickEvent =
            EventManager.RegisterRoutedEvent("ColsedClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ToothSelectControl));

        /// <summary>
        /// 编辑框收起时触发
        /// </summary>
        public event RoutedEventHandler ColsedClick
        {
            add { AddHandler(ColsedClickEvent, value); }
            remove { RemoveHandler(ColsedClickEvent, value); }
        }

        /// <summary>
        /// 2×2的十字格：右、下边框分隔四个象限
        /// </summary>
        private static Grid MakeGrid()
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            return grid;
        }

        private void AddText(Grid grid, DependencyProperty property, int row, int column, bool editable)
        {
            Binding binding = new Binding(property.Name) { Source = this, Mode = editable ? BindingMode.TwoWay : BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            FrameworkElement element;
            if (editable)
            {
                TextBox txt = new TextBox { Width = 60, Margin = new Thickness(1) };
                txt.SetBinding(TextBox.TextProperty, binding);
                element = txt;
            }
            else
            {
                TextBlock tb = new TextBlock { Padding = new Thickness(2, 0, 2, 0), HorizontalAlignment = column == 0 ? HorizontalAlignment.Right : HorizontalAlignment.Left };
                tb.SetBinding(TextBlock.TextProperty, binding);
                element = new Border
                {
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(0, 0, column == 0 ? 1 : 0, row == 0 ? 1 : 0),
                    Child = tb
                };
            }
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            grid.Children.Add(element);
        }
    }
}
