/*
 * Implements a WPF search box that filters a list of BsItem records while the user types and lets
 * them pick one match from a grid shown in a popup. The full list comes in through ItemsSource,
 * and each non-blank text change runs Filter and puts the matching rows into GridBsItem. Up, Down,
 * PageUp and PageDown in the text box move the grid selection while focus stays in the box. Enter,
 * a double-click, or Enter in the grid goes through GetValue and ReturnValue, which write the
 * chosen item's Name into the box, store it in SelectBsItemInfo and raise KeyDownUpEvent.
 * ItemsGenre only switches grid columns 4 and 5 on or off.
 */
namespace AlneDor.Client.Base.BaseControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using AlneDor.Client.Base.BaseForm;
    using AlneDor.Config;
    using AlneDor.Model;

    /// <summary>
    /// 业务快速筛选控件
    /// </summary>
    public partial class SearchBsItemControl : UserControl
    {
        public SearchBsItemControl()
        {
            this.InitializeComponent();
            // Focus is requested inside the constructor, before the control has been loaded into a
            // window.
            this.txtBsItem.Focus();
            // An UndoLimit of 0 keeps no undo history, so Ctrl+Z does nothing in this box.
            this.txtBsItem.UndoLimit = 0;//解决复制大量文本时控件无响应问题
        }

        /// <summary>
        /// 业务项目来源
        /// </summary>
        public static readonly DependencyProperty ItemsGenreProperty = DependencyProperty.Register("ItemsGenre",
            typeof(int),
            typeof(SearchBsItemControl),
            new PropertyMetadata(ItemsGenreChanged));

        /// <summary>
        /// 获取或设置CARD的业务类型
        /// </summary>
        public int ItemsGenre
        {
            get
            {
                return (int)this.GetValue(ItemsGenreProperty);
            }

            set
            {
                this.SetValue(ItemsGenreProperty, value);
            }
        }

        private static void ItemsGenreChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SearchBsItemControl control = d as SearchBsItemControl;
            if (e.OldValue != e.NewValue)
            {
                // WPF runs this callback only when the value actually changes, so the default of 0
                // never reaches EditForm unless ItemsGenre is set. Until then the columns keep
                // their XAML visibility.
                control.ItemsGenreChanged(e.NewValue);
            }
        }

        private void ItemsGenreChanged(object newValue)
        {
            if (newValue != null && newValue is int)
            {
                // newValue is already an int, so parsing its string form gives back the same
                // number. For example, ItemsGenre = 3 shows column 5 and hides column 4.
                this.EditForm(int.Parse(newValue.ToString()));
            }
        }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(List<BsItem>),
            typeof(SearchBsItemControl),
            new PropertyMetadata(OnItemsSourceChanged));

        /// <summary>
        /// 获取或设置业务数据源
        /// </summary>
        public List<BsItem> ItemsSource
        {
            get
            {
                return (List<BsItem>)this.GetValue(ItemsSourceProperty);
            }

            set
            {
                this.SetValue(ItemsSourceProperty, value);
            }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SearchBsItemControl control = d as SearchBsItemControl;
            if (e.OldValue != e.NewValue)
            {
                control.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (newValue != null && newValue is List<BsItem>)
            {
                // A new non-null list empties the grid instead of filling it. Rows appear only
                // when Filter next runs on a text change or on Enter. Setting the property to null
                // leaves the grid as it was.
                this.OnItemsSourceHandler();
            }
        }

        public static readonly DependencyProperty TextContentProperty = DependencyProperty.Register("TextContent",
            typeof(string),
            typeof(SearchBsItemControl),
            new FrameworkPropertyMetadata(TextContentChanged));

        public static void TextContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SearchBsItemControl).TextContentChanged(e.OldValue, e.NewValue);
        }

        private void TextContentChanged(object oldValue, object newValue)
        {
            // Writing here raises txtBsItem_TextChanged, which filters and writes the trimmed text
            // back into TextContent. For " ab" the box gets " ab", then TextContent becomes "ab"
            // and the box "ab". The loop stops because the next write matches the stored value.
            this.txtBsItem.Text = newValue as string;
        }

        /// <summary>
        /// 获取或设置文本框的Text
        /// </summary>
        [System.ComponentModel.Description("获取或设置文本框的Text")]
        public string TextContent
        {
            get
            {
                return (string)this.GetValue(TextContentProperty);
            }

            set
            {
                this.SetValue(TextContentProperty, value);
            }
        }

        
        /// <summary>
        /// 隐藏按钮
        /// </summary>
        public static readonly DependencyProperty IsHideButtonProperty = DependencyProperty.Register("IsHideButton",
           typeof(bool),
           typeof(SearchBsItemControl));

        /// <summary>
        /// 是否隐藏筛选按钮
        /// </summary>
        [System.ComponentModel.Description("是否隐藏筛选按钮")]
        public bool IsHideButton
        {
            get
            {
                return (bool)this.GetValue(IsHideButtonProperty);
            }

            set
            {
                this.SetValue(IsHideButtonProperty, value);
            }
        }

        /// <summary>
        /// 用户选择的业务实体
        /// </summary>
        private BsItem _selectBsItemInfo;

        /// <summary>
        /// 获取或设置被用户选择的业务详细信息
        /// </summary>
        public BsItem SelectBsItemInfo
        {
            get
            {
                return this._selectBsItemInfo;
            }

            set
            {
                this._selectBsItemInfo = value;
            }
        }

        /// <summary>
        /// 弹出窗口是否允许自动弹出
        /// </summary>
        private bool _popupCanOpen = true;

        /// <summary>
        /// 文本是否正在由程序修改
        /// </summary>
        private bool IsChangeText = false;

        //使适用于不同业务的表单
        private void EditForm(int itemsGenre)
        {
            // Genre 2 shows column 4 and hides column 5, genre 3 does the reverse, and any other
            // value hides both. The grid needs at least six columns for these indexes.
            if (itemsGenre == 2)
            {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Visible;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Hidden;
            }
            else if (itemsGenre == 3)
            {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Hidden;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Hidden;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Hidden;
            }
        }

        #region 事件

        private void txtBsItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // The null check is on the control's full list, while the bound uses the rows
                // currently in the grid. From no selection (-1), Down selects row 0.
                if (this.ItemsSource != null && this.GridBsItem.SelectedIndex < this.GridBsItem.Items.Count - 1)
                {
                    this.GridBsItem.SelectedIndex += 1;
                }
            }

            if (e.Key == Key.Up)
            {
                // With no selection or the first row selected, Up does nothing.
                if (this.GridBsItem.SelectedIndex > 0)
                {
                    this.GridBsItem.SelectedIndex -= 1;
                }
            }

            if (e.Key == Key.PageUp)
            {
                // Moves 11 rows only if the result stays at 0 or above. From index 11 it goes to
                // 0; below 11 it stays put.
                if (this.GridBsItem.SelectedIndex - 11 >= 0)
                {
                    this.GridBsItem.SelectedIndex -= 11;
                }
            }

            if (e.Key == Key.PageDown)
            {
                // Bounded by the rows shown in the grid. With 20 rows, index 8 jumps to 19 and
                // index 9 stays.
                if (this.ItemsSource != null && this.GridBsItem.SelectedIndex + 11 <= this.GridBsItem.Items.Count - 1)
                {
                    this.GridBsItem.SelectedIndex += 11;
                }
            }
        }

        /// <summary>
        /// 筛选列表双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_MouseDoubleClick(object sender, EventArgs e)
        {
            // The popup closes even when GetValue returned nothing because no row was selected.
            this.GetValue(sender, e);
            this.expPopup.IsOpen = false;
        }

        /// <summary>
        /// GridBsItem_PreviewKeyDown(数据列表预览键盘按下事件)
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void GridBsItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Marking the preview as handled keeps the DataGrid from moving to the next row on
                // Enter, so the returned row stays the one the user chose.
                this.GetValue(sender, e);
                this.expPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// GridBsItem_SelectedCellsChanged(数据表单元格编辑事件)
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectedCellsChangedEventArgs" /> instance containing the event data.</param>
        private void GridBsItem_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Keeps the selected row visible when keys pressed in the text box move the selection.
            // With no selection (-1) nothing scrolls.
            int index = this.GridBsItem.SelectedIndex;
            if (index >= 0 && index <= this.GridBsItem.Items.Count)
                this.GridBsItem.ScrollIntoView(this.GridBsItem.Items[index]);
        }

        /// <summary>
        /// 键盘按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) && e.Key == Key.D)
            {
                // Opens the same input-setting dialog as clicking the list box item, passing nulls
                // because that handler uses neither argument.
                this.ListBoxItem_MouseLeftButtonUp(null, null);
                e.Handled = true; //不再处理
            }
            if (e.Key == Key.Enter)
            {
                //判断为手动录入还是自动录入，如果为手动录入，则不进行筛选，直接保存（暂时设定为0为手动）
                //第二个判断原因在于在有筛选列表时进行了匹配筛选，在第一个if里面是进入不了的故添加
                if (Global.IsUserInputList.Trim() == "0" && expPopup.IsOpen == false)
                {
                    // Filters the typed text again rather than trusting the grid. One match is
                    // returned at once as row 0 and the popup stays closed. Otherwise the matches,
                    // possibly none, are shown and nothing is returned. For example, "ab" matching
                    // two items opens the popup with those two rows.
                    string key = txtBsItem.Text.Trim();
                    List<BsItem> dt = Filter(key);
                    if (dt.Count() == 1)
                    {
                        GridBsItem.ItemsSource = dt;
                        this.IsEnter = false;
                        ReturnValue(sender, e, 0);
                        this.expPopup.IsOpen = false;
                        return;
                    }
                    GridBsItem.ItemsSource = dt;
                    this.expPopup.IsOpen = true;
                    return;
                }
                else
                {
                    // Returns whatever row is selected in the grid. If nothing is selected,
                    // GetValue returns early and the popup just closes.
                    this.GetValue(this.GridBsItem, e);
                    this.expPopup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// 输入字符事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank or whitespace-only text clears the chosen item and pushes the raw text, spaces
            // included, into TextContent. Only this branch raises the public TextChanged event, so
            // non-blank edits never reach its subscribers.
            if (this.txtBsItem.Text.Trim() == "")
            {
                this.SelectBsItemInfo = null;
                this.TextContent = this.txtBsItem.Text;
                this.expPopup.IsOpen = false;
                if (this.TextChanged != null)
                {
                    this.TextChanged(sender, e);
                }
            }
            else
            {
                string key = this.txtBsItem.Text.Trim();
                if (key.Length > 0)
                {
                    List<BsItem> dt = Filter(key);
                    // A single match counts here only when the edit removed no characters. Typing
                    // down to one item sets IsEnter and opens the popup with that row, and returns
                    // before the caret moves. Deleting back to a single match takes the else
                    // branch, which also shows the row but leaves IsEnter alone. Neither branch
                    // selects the item, so the user still has to confirm it.
                    if (dt.Count() == 1 && e.Changes.FirstOrDefault().RemovedLength == 0)
                    {
                        GridBsItem.ItemsSource = dt;
                        this.IsChangeText = true;
                        this.IsEnter = true;
                        this.IsChangeText = false;
                        TextContent = key;
                        this.expPopup.IsOpen = true;
                        return;
                    }
                    else
                    {
                        GridBsItem.ItemsSource = dt;
                        // _popupCanOpen starts true, so this branch opens the popup.
                        if (this._popupCanOpen)
                        {
                            this.expPopup.IsOpen = true;
                        }
                        else
                        {
                            this._popupCanOpen = true;
                        }
                        TextContent = key;
                    }
                }

                //重新定位光标到输入文字末尾
                this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
                this.txtBsItem.SelectionLength = 0;
            }
        }

        /// <summary>
        /// 依次按五笔、拼音、流水号、名称筛选
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private List<BsItem> Filter(string input)
        {
            // Each enabled UserProfiles switch adds its own matches. WbCode, PyCode and Code are
            // matched as substrings ignoring case, while Name is matched with case. The result
            // lists WbCode matches first, then PyCode, Code and Name, and each item appears once.
            // For example, with only the WB and PY switches on, an item matching both appears
            // once, among the WbCode matches. With every switch off, the result is empty.
            List<BsItem> dtp = new List<BsItem>();
            List<BsItem> dtw = new List<BsItem>();
            List<BsItem> dti = new List<BsItem>();
            List<BsItem> dtn = new List<BsItem>();
            // With no source list, the still-empty name list is returned, so callers get an empty
            // list rather than null.
            if (ItemsSource == null) return dtn;
            if (UserProfiles.IsUserInputWB)
            {
                dtw = ItemsSource.Where(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (UserProfiles.IsUserInputPY)
            {
                dtp = ItemsSource.Where(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (UserProfiles.IsUserInputCode)
            {
                dti = ItemsSource.Where(t => t.Code.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (UserProfiles.IsUserInputName)
            {
                dtn = ItemsSource.Where(t => t.Name.Contains(input)).ToList();
            }
            return dtw.Union(dtp).Union(dti).Union(dtn).Distinct().ToList();
        }

        /// <summary>
        /// OnItemsSourceChanged
        /// </summary>
        private void OnItemsSourceHandler()
        {
            this.GridBsItem.ItemsSource = null;
        }

        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ShowDialog blocks until the settings window closes. Changes to the UserProfiles
            // switches take effect at the next Filter call.
            FrmSetInputLanguage frmInputSetting = new FrmSetInputLanguage();
            frmInputSetting.ShowDialog();
        }

        #endregion

        /// <summary>
        /// GetValue(取值)
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void GetValue(object sender, EventArgs e)
        {
            // IsEnter is cleared only when a row is actually returned. IndexOf looks up the
            // selected item in the filtered rows shown in the grid, not in ItemsSource, so the
            // index matches what ReturnValue reads.
            if (this.ItemsSource == null || this.ItemsSource.Count < 1) return;
            if (this.GridBsItem.SelectedIndex < 0) return;
            this.IsEnter = false;
            this.ReturnValue(sender, e, ((System.Collections.IList)GridBsItem.ItemsSource).IndexOf(GridBsItem.SelectedItem));
        }

        /// <summary>
        /// ReturnValue(回值)
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <param name="row">The row.</param>
        private void ReturnValue(object sender, EventArgs e, int row)
        {
            if (row < 0) return;
            // The cast holds because this control only ever puts Filter's List<BsItem> results or
            // null into the grid.
            List<BsItem> dataList = (List<BsItem>)this.GridBsItem.ItemsSource;
            if (dataList == null)
            {
                return;
            }
            else
            {
                BsItem item = dataList[row];
                // Writing the Name raises txtBsItem_TextChanged, which filters again on that name
                // and may reopen the popup. That is why every caller closes the popup afterwards.
                // If Name is blank, that handler clears SelectBsItemInfo, but the assignment below
                // restores it.
                this.txtBsItem.Text = item.Name;
                this.IsChangeText = true;
                this.SelectBsItemInfo = item;
                this.IsChangeText = false;

                // Raised after SelectBsItemInfo is set, so subscribers can read the chosen item
                // from it.
                if (this.KeyDownUpEvent != null)
                {
                    this.KeyDownUpEvent(sender, e);
                }

                //重新定位光标到输入文字末尾
                this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
                this.txtBsItem.SelectionLength = 0;
            }
        }

        /// <summary>
        /// 是否响应键盘的Enter事件
        /// </summary>
        private bool _isEnter = false;

        /// <summary>
        /// 获取或设置是否响应键盘的Enter事件
        /// </summary>
        public bool IsEnter
        {
            // Within this control IsEnter is only written: it is set true when typing narrows the
            // list to one match and false when a value is returned or picked on Enter. Outside
            // code reads it through this property.
            get
            {
                return this._isEnter;
            }

            set
            {
                this._isEnter = value;
            }
        }

        /// <summary>
        /// 输入字符事件
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// 响应键盘方向键,Enter键,双击事件
        /// </summary>
        public event EventHandler KeyDownUpEvent;

        /// <summary>
        /// 获得文本框的焦点时将文本框内容全选
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void txtBsItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all text on focus means the next keystroke replaces the previous value and
            // starts a new search.
            this.txtBsItem.SelectAll();
        }
    }
}
