using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using AlneDor.Config.Service;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 多选下拉框：候选项为按条件取得的常用语（TmpEmr），勾选的名称以逗号连接成Text
    /// </summary>
    public class MultiSelectComboBox : UserControl
    {
        private readonly TextBox _txtText;
        private readonly StackPanel _pnlItems;
        private readonly Popup _popup;

        /// <summary>
        /// 由勾选框改写Text时不再反向同步勾选状态
        /// </summary>
        private bool _isUpdatingText;
        private bool _isLoadPending;

        public MultiSelectComboBox()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _txtText = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };
            _txtText.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ToggleButton btnDrop = new ToggleButton { Content = "▼" };
            Grid.SetColumn(btnDrop, 1);
            _pnlItems = new StackPanel { Margin = new Thickness(3) };
            _popup = new Popup
            {
                PlacementTarget = _txtText,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border
                {
                    Background = SystemColors.WindowBrush,
                    BorderBrush = SystemColors.ActiveBorderBrush,
                    BorderThickness = new Thickness(1),
                    Child = new ScrollViewer { MaxHeight = 300, Content = _pnlItems }
                }
            };
            _popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { Source = btnDrop, Mode = BindingMode.TwoWay });
            grid.Children.Add(_txtText);
            grid.Children.Add(btnDrop);
            grid.Children.Add(_popup);
            Content = grid;
            Loaded += (s, e) => LoadItems();
        }

        #region 依赖属性
        /// <summary>
        /// 文本
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        /// <summary>
        /// 获取或设置文本（勾选项的名称，以逗号分隔）
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// 检索条件
        /// </summary>
        public static readonly DependencyProperty WhereProperty =
            DependencyProperty.Register("Where", typeof(string), typeof(MultiSelectComboBox), new PropertyMetadata(null, OnQueryChanged));

        /// <summary>
        /// 获取或设置候选项的检索条件，如“UseType = @0”
        /// </summary>
        public string Where
        {
            get { return (string)GetValue(WhereProperty); }
            set { SetValue(WhereProperty, value); }
        }

        /// <summary>
        /// 检索条件参数
        /// </summary>
        public static readonly DependencyProperty WhereArgsProperty =
            DependencyProperty.Register("WhereArgs", typeof(object[]), typeof(MultiSelectComboBox), new PropertyMetadata(null, OnQueryChanged));

        /// <summary>
        /// 获取或设置检索条件中@0、@1...的值
        /// </summary>
        public object[] WhereArgs
        {
            get { return (object[])GetValue(WhereArgsProperty); }
            set { SetValue(WhereArgsProperty, value); }
        }
        #endregion

        private static void OnQueryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiSelectComboBox control = (MultiSelectComboBox)d;
            // 条件与参数常先后设置：本次分派结束、两者都设好后再读取一次
            if (control.IsLoaded && !control._isLoadPending)
            {
                control._isLoadPending = true;
                control.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    control._isLoadPending = false;
                    control.LoadItems();
                }));
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiSelectComboBox control = (MultiSelectComboBox)d;
            if (!control._isUpdatingText) control.SyncChecks();
        }

        /// <summary>
        /// 读取候选项；未设条件时不读取
        /// </summary>
        private void LoadItems()
        {
            _pnlItems.Children.Clear();
            if (string.IsNullOrEmpty(Where)) return;
            List<TmpEmr> lstTmpEmr = DBClientService.GetList<TmpEmr>(Where, WhereArgs ?? new object[0])
                .Where(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            foreach (TmpEmr tmp in lstTmpEmr)
            {
                CheckBox chk = new CheckBox { Content = tmp.Name, Margin = new Thickness(2) };
                chk.Checked += (s, e) => UpdateText();
                chk.Unchecked += (s, e) => UpdateText();
                _pnlItems.Children.Add(chk);
            }
            SyncChecks();
        }

        /// <summary>
        /// 按Text勾选候选项
        /// </summary>
        private void SyncChecks()
        {
            string[] names = (Text ?? string.Empty).Split(new[] { ',', '，' }, System.StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).ToArray();
            _isUpdatingText = true;
            foreach (CheckBox chk in _pnlItems.Children.OfType<CheckBox>())
            {
                chk.IsChecked = names.Contains(chk.Content as string);
            }
            _isUpdatingText = false;
        }

        /// <summary>
        /// 勾选变化后重写Text：保留手工输入的其他内容，再接上勾选的名称
        /// </summary>
        private void UpdateText()
        {
            if (_isUpdatingText) return;
            List<string> candidates = _pnlItems.Children.OfType<CheckBox>().Select(t => t.Content as string).ToList();
            List<string> parts = (Text ?? string.Empty).Split(new[] { ',', '，' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Trim()).Where(t => !candidates.Contains(t)).ToList();
            parts.AddRange(_pnlItems.Children.OfType<CheckBox>().Where(t => t.IsChecked == true).Select(t => t.Content as string));
            _isUpdatingText = true;
            Text = string.Join(",", parts);
            _isUpdatingText = false;
        }
    }
}
