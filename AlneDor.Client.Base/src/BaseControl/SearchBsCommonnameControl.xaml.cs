/*
 * Lets the user pick one BsCommonName from ItemsSource by typing into txtBsItem. Filter matches on
 * CommonName only, and only while UserProfiles.IsUserInputName is set. Matches fill GridBsItem
 * inside expPopup, and arrow and page keys in the box move its selection. Enter or a double-click
 * passes the selected index through GetValue to ReturnValue, which writes the CommonName back,
 * stores the row in SelectBsItemInfo and raises KeyDownUpEvent. That write re-enters
 * txtBsItem_TextChanged, which can reopen the popup, so every commit path closes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Model;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// SearchBsCommonnameControl.xaml 的交互逻辑
    /// </summary>
        public partial class SearchBsCommonnameControl : UserControl
    {
        #region 控件属性

        /// <summary>
        /// 数据源
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(List<BsCommonName>), typeof(SearchBsCommonnameControl),
            new PropertyMetadata(OnItemsSourceChanged));


        /// <summary>
        /// 后台调用：获取或者设置数据源
        /// </summary>
        public List<BsCommonName> ItemsSource
        {
            get
            {
                return (List<BsCommonName>)GetValue(ItemsSourceProperty);
            }
            
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// 设置数据的变化
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sc = d as SearchBsCommonnameControl;
            // The instance handler runs only when the old and new references differ.
            if (e.OldValue != e.NewValue)
            {
                sc.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }

        /// <summary>
        /// 判断数据的值传入进来
        /// </summary>
        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            // Assigning a non-null list empties the grid; matches from it appear only after the
            // next text change. Assigning null keeps whatever the grid shows.
            if (newValue!=null&&newValue is List<BsCommonName>)
            {
                OnItemsSourceHandler();
            }
        }

        /// <summary>
        /// 设置内容的属性改变
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(SearchBsCommonnameControl), new FrameworkPropertyMetadata(TextContentChanged));

        /// <summary>
        /// Forwards the new TextContent into txtBsItem, so setting the property from code also
        /// triggers filtering.
        /// </summary>
        public static void TextContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SearchBsCommonnameControl).TextContentChanged(e.OldValue, e.NewValue);
        }

        private void TextContentChanged(object oldValue, object newValue)
        {
            txtBsItem.Text = newValue as string;
        }

        /// <summary>
        /// 判断内容的属性是否改变
        /// </summary>
        [Description("获取或设置文本框的Text")]
        public string TextContent
        {
            set { SetValue(TextContentProperty, value); }
            get { return (string)GetValue(TextContentProperty); }
        }
        /// <summary>
        /// 是否隐藏筛选按钮
        /// </summary>
        public static readonly DependencyProperty IsHideButtonProperty = DependencyProperty.Register("IsHideButton", typeof(bool), typeof(SearchBsCommonnameControl), null);

        [Description("是否隐藏筛选按钮")]
        public bool IsHideButton
        {
            get { return (bool)GetValue(IsHideButtonProperty); }
            set { SetValue(IsHideButtonProperty, value); }
        }
        /// <summary>
        /// 事件方法
        /// </summary>
        public event EventHandler KeyDownUpEvent;
        /// <summary>
        /// 选中值
        /// </summary>
        private BsCommonName _selectBsItemInfo;

        /// <summary>
        /// The last committed row; becomes null once the box is cleared.
        /// </summary>
        public BsCommonName SelectBsItemInfo
        {
            get { return _selectBsItemInfo; }
            set { _selectBsItemInfo = value; }
        }

        /// <summary>
        /// 定义text是否有变化的方法
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// 弹出是否可以开关的状态控制
        /// </summary>
        private bool _popupCanOpen = true;

        /// <summary>
        /// Raised around SelectBsItemInfo's assignment in ReturnValue; txtBsItem_TextChanged does
        /// not consult it here.
        /// </summary>
        bool IsChangeText = false;

        /// <summary>
        /// 判断回车的按键
        /// </summary>
        private bool _isEnter = false;

        /// <summary>
        /// True after an insertion leaves exactly one match, false once GetValue or the Enter
        /// shortcut commits a row.
        /// </summary>
        public bool IsEnter
        {
            get { return _isEnter; }
            set { _isEnter = value; }
        }

        #endregion

        #region 控制初始化
        /// <summary>
        /// 初始化搜索控件
        /// </summary>
        public SearchBsCommonnameControl()
        {
            InitializeComponent();
            txtBsItem.Focus();
            // Zero undo levels means the box keeps no undo history.
            txtBsItem.UndoLimit = 0;
        }

        /// <summary>
        /// 判断控制的类型值
        /// </summary>
        /// <param name="newValue"></param>
        private void ItemsGenreChanged(object newValue)
        {
            // Non-int values are ignored.
            if (null != newValue && newValue is int)
            {
                EditForm(int.Parse(newValue.ToString()));
            }
        }

        /// <summary>
        /// 判断控制编辑的类型值
        /// </summary>
        /// <param name="itemsGenre"></param>
        private void EditForm(int itemsGenre)
        {
            // 2 reveals column 4, 3 reveals column 5, any other value hides both; six or more
            // columns must exist.
            if (itemsGenre == 2)
            {
                GridBsItem.Columns[4].Visibility = Visibility.Visible;
                GridBsItem.Columns[5].Visibility = Visibility.Hidden;
            }
            else if (itemsGenre == 3)
            {
                GridBsItem.Columns[4].Visibility = Visibility.Hidden;
                GridBsItem.Columns[5].Visibility = Visibility.Visible;
            }
            else
            {
                GridBsItem.Columns[4].Visibility = Visibility.Hidden;
                GridBsItem.Columns[5].Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region 控制事件

        /// <summary>
        /// 改变键盘按键的值得方向进行处理
        /// </summary>
        private void txtBsItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Down moves one row unless the last row is selected; from -1 it goes to row 0.
            if(e.Key == Key.Down)
            {
                if (ItemsSource != null && GridBsItem.SelectedIndex < GridBsItem.Items.Count - 1)
                {
                    GridBsItem.SelectedIndex++;
                }
            }
            if (e.Key == Key.Up)
            {
                if (GridBsItem.SelectedIndex > 0)
                {
                    GridBsItem.SelectedIndex--;
                }
            }
            // Moves of 11 rows are skipped when they would overshoot: at index 5, PageUp needs 5 -
            // 11 >= 0 and stays put.
            if (e.Key == Key.PageUp)
            {
                if (GridBsItem.SelectedIndex - 11 >= 0)
                {
                    GridBsItem.SelectedIndex = GridBsItem.SelectedIndex - 11;
                }
            }
            if (e.Key == Key.PageDown)
            {
                if ((ItemsSource != null) && (GridBsItem.SelectedIndex + 11 <= GridBsItem.Items.Count - 1))
                {
                    GridBsItem.SelectedIndex = GridBsItem.SelectedIndex + 11;
                }
            }
        }

        /// <summary>
        /// 在DataGrid中鼠标的双击事件
        /// </summary>
        private void GridBsItem_MouseDoubleClick(object sender, EventArgs e)
        {
            GetValue(sender,e);
            expPopup.IsOpen = false;
        }

        /// <summary>
        /// 当DataGrid所选中的单元格改变时
        /// </summary>
        private void GridBsItem_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            int rowIndex = GridBsItem.SelectedIndex;
            // Returns early while nothing is selected.
            if (rowIndex < 0)
                return;
            if (rowIndex > GridBsItem.Items.Count)
                return;
            GridBsItem.ScrollIntoView(GridBsItem.Items[rowIndex]);
        }

        /// <summary>
        /// 处理输入的方法
        /// </summary>
        private void txtBsItem_KeyDown(object sender, KeyEventArgs e)
        {
            //切换输入法
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Ctrl+D shows the input-language dialog modally and consumes the key.
                if (e.Key == Key.D)
                {
                    ListBoxItem_MouseLeftButtonUp(null, null);
                    e.Handled = true;
                }
            }

            if (e.Key == Key.Return)
            {
                // With the list setting at "0" and the popup closed, Enter filters the text
                // directly; exactly one hit is committed as row 0, otherwise the hits are listed
                // in the popup. Any other state commits the grid's current selection.
                if (Global.IsUserInputList.Trim() == "0" && !expPopup.IsOpen)
                {
                    string curSelect = txtBsItem.Text.Trim();
                    List<BsCommonName> results = Filter(curSelect);
                    if (results.Count() == 1)
                    {
                        GridBsItem.ItemsSource = results;

                        IsEnter = false;
                        ReturnValue(sender, e, 0);
                        // ReturnValue's text write can open the popup through
                        // txtBsItem_TextChanged, so it is shut again here.
                        expPopup.IsOpen = false;
                    }
                    else
                    {
                        GridBsItem.ItemsSource = results;
                        expPopup.IsOpen = true;
                    }
                }
                else
                {
                    GetValue(GridBsItem, e);               
                    expPopup.IsOpen = false;
                }
            }
           
        }

        /// <summary>
        /// 依据文本框的值得是否发生修改得处理
        /// </summary>
        private void txtBsItem_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Blank text drops the selection, hides the popup and raises TextChanged; non-blank
            // text never raises it.
            if (txtBsItem.Text.Trim() == "")
            {
                SelectBsItemInfo = null;
                expPopup.IsOpen = false;

                if (TextChanged != null)
                {
                    TextChanged(sender, e);
                }
            }
            else
            {
                string curSelect = txtBsItem.Text.Trim();

                if (curSelect.Length > 0)
                {
                    List<BsCommonName> results = Filter(curSelect);
                    // A lone match from pure insertion is shown without preselecting a row, and
                    // the method returns early, skipping TextContent and the caret move.
                    if (results.Count == 1 && e.Changes.FirstOrDefault().RemovedLength==0)
                    {
                        GridBsItem.ItemsSource = results;
                        IsChangeText = true;
                        IsEnter = true;
                        IsChangeText = false;
                        expPopup.IsOpen = true;
                        return;
                    }
                    else
                    {
                        GridBsItem.ItemsSource = results;

                        // On this path the popup opens whenever _popupCanOpen is true; a false
                        // flag keeps it closed once and is reset.
                        if (_popupCanOpen)
                        {
                            expPopup.IsOpen = true;
                        }
                        else
                        {
                            _popupCanOpen = true;
                        }

                        // Copies the trimmed text into TextContent, whose callback puts it back
                        // into the box when it changes.
                        TextContent = curSelect;
                    }
                    
                }

                // Keeps the caret after the last character.
                txtBsItem.SelectionStart = txtBsItem.Text.Length;
                txtBsItem.SelectionLength = 0;
            }
            
        }

        /// <summary>
        /// 从筛选过滤的方法
        /// </summary>
        private List<BsCommonName> Filter(string input)
        {
            List<BsCommonName> pyResults = new List<BsCommonName>();
            List<BsCommonName> wbResults = new List<BsCommonName>();
            List<BsCommonName> idResults = new List<BsCommonName>();
            List<BsCommonName> nameResults = new List<BsCommonName>();

            // Name matching is case-sensitive, and a null ItemsSource or cleared name flag yields
            // an empty list.
            if (UserProfiles.IsUserInputName && ItemsSource != null)
            {
                nameResults = ItemsSource.Where(t => t.CommonName.Contains(input)).ToList();
            }
                
            // Union removes repeated items, keeping the order of first appearance.
            return wbResults.Union(pyResults).Union(idResults).Union(nameResults).Distinct().ToList();
        }

        /// <summary>
        /// 数据源发生改变进行的处理
        /// </summary>
        private void OnItemsSourceHandler()
        {
            GridBsItem.ItemsSource = null;
        }

        /// <summary>
        /// 打开输入法设置窗体
        /// </summary>
        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrmSetInputLanguage frm = new FrmSetInputLanguage();
            // The dialog is modal, so the key handler waits until it closes.
            frm.ShowDialog();
        }

        /// <summary>
        /// 获取当前行的数据值得处理
        /// </summary>
        private void GetValue(object sender, EventArgs e)
        {
            // Skips the commit when ItemsSource is null or empty or no row is selected.
            if (ItemsSource == null || ItemsSource.Count < 1)
                return;

            int currentRow = GridBsItem.SelectedIndex;

            if (currentRow < 0) return;

            IsEnter = false;
            // SelectedIndex is passed straight through as the row index into the grid's source
            // list.
            ReturnValue(sender, e, currentRow);
        }

        private void ReturnValue(object sender, EventArgs e, int row)
        {
            if (row < 0) return;
            // Reads the list the text or Enter handlers assigned; without one, nothing is
            // committed.
            List<BsCommonName> results = (List<BsCommonName>)GridBsItem.ItemsSource;
            if (results == null)
            {
                return;
            }
            BsCommonName curBsItemInfo = results[row];
                // The text is written before IsChangeText is raised, so the nested
                // txtBsItem_TextChanged re-filters on the common name and may open the popup.
                txtBsItem.Text = curBsItemInfo.CommonName;
                IsChangeText = true;
                SelectBsItemInfo = curBsItemInfo;
                IsChangeText = false;

                // Listeners can read the new SelectBsItemInfo.
                if (KeyDownUpEvent != null)
                {
                    KeyDownUpEvent(sender, e);
                }

                txtBsItem.SelectionStart = txtBsItem.Text.Length;
                txtBsItem.SelectionLength = 0;
            
        }

        /// <summary>
        /// DataGrid的键盘处理事件
        /// </summary>
        private void GridBsItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                GetValue(sender,e);
                expPopup.IsOpen = false;
                // Marking Enter handled stops the DataGrid from processing it as well.
                e.Handled = true;
            }
        }

        /// <summary>
        /// TextBox焦点处理事件
        /// </summary>
        private void txtBsItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // Text is selected in full on focus, so typing overwrites it.
            txtBsItem.SelectAll();
        }
        #endregion

    }
}
