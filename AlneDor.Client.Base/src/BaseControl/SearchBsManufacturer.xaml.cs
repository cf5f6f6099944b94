/*
 * Lets the user pick one manufacturer record by typing a search string: matches are listed in a
 * data grid inside a popup. Each edit of the text box runs txtBsItem_TextChanged, which calls
 * Filter, rebinds the grid, selects the first row and usually opens the popup. Arrow and page keys
 * in the text box move the grid selection. Enter, a double-click or Enter in the grid go through
 * GetValue to ReturnValue, which writes the record's name back into the text box, stores the
 * record in SelectBsItemInfo and raises KeyDownUpEvent. Assigning ItemsSource only clears the
 * grid, so the new list shows after the next filter.
 */
namespace AlneDor.Client.Base.BaseControl
{
    #region
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using AlneDor.Model;
    using AlneDor.Client.Base.BaseForm;
    using System;
    using AlneDor.Config;
    using System.ComponentModel;
    #endregion

    /// <summary>
    /// SearchBsManufacturer 的交互逻辑 生产厂家
    /// </summary>
    public partial class SearchBsManufacturer : System.Windows.Controls.UserControl
    {
       
        /// <summary>
        /// Raised by ReturnValue after a record has been chosen, with the sender and args of the
        /// key or mouse event that chose it; SelectBsItemInfo is already set when handlers run.
        /// </summary>
        public event EventHandler KeyDownUpEvent;

        /// <summary>
        /// Raised only when the text box becomes empty or whitespace-only, not on every edit.
        /// </summary>
        public event EventHandler TextChanged;

        private BsManufacturer _selectBsItemInfo = null;

        bool IsChangeText = false;


        //是否通过回车键定位 是：true
        bool _isEnter = false;

        /// <summary>
        /// Popup是否可定位：奇数次：是；偶数次：不是
        /// </summary>
        private bool _popupCanOpen = true;

        #region  构造函数

        public SearchBsManufacturer()
        {
            InitializeComponent();
            // Focus is requested at construction so the user can start typing as soon as the
            // control is shown.
            this.txtBsItem.Focus();

            // An undo limit of zero keeps no undo history, so Ctrl+Z cannot restore text that
            // ReturnValue or TextContent replaced.
            this.txtBsItem.UndoLimit = 0;
        }

        /// <summary>
        /// 下拉框显示
        /// </summary>
        private void ItemsGenreChanged(object newValue)
        {
            // Only a boxed int reaches EditForm; any other type, or null, is ignored and the
            // columns stay as they are.
            if (newValue != null && newValue is int)
            {
                EditForm(int.Parse(newValue.ToString()));
            }
        }

        #endregion
        #region 作为 ItemsSource
        public List<AlneDor.Model.BsManufacturer> ItemsSource
        {
            get { return (List<AlneDor.Model.BsManufacturer>)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// The change callback runs only on a real reference change, so adding items to the same
        /// list instance never resets the grid.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
                DependencyProperty.Register("ItemsSource", typeof(List<AlneDor.Model.BsManufacturer>), typeof(SearchBsManufacturer),
               new PropertyMetadata(new PropertyChangedCallback(SearchBsManufacturer.OnItemsSourceChanged)));
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as SearchBsManufacturer;
            // This compares references: assigning the same list object again is treated as no
            // change.
            if (e.OldValue != e.NewValue)
            {
                uc.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }
        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (newValue != null && newValue is List<AlneDor.Model.BsManufacturer>)
            {
                // Setting a new list clears the grid binding rather than showing the whole list;
                // rows appear only once Filter runs on typed text.
                this.OnItemsSourceHandler();
            }
        }
        #endregion

        #region 作为 TextChanged
        public static void TextContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as SearchBsManufacturer;
            uc.TextContentChanged(e.OldValue, e.NewValue);
        }

        /// <summary>
        /// 显示文本变化
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void TextContentChanged(object oldValue, object newValue)
        {
            // Setting TextContent from outside replaces whatever is in the text box, which in turn
            // runs the filtering in txtBsItem_TextChanged.
            this.txtBsItem.Text = (newValue as string);
        }
        /// <summary>
        /// 获取或设置文本框的Text
        /// </summary>
        [Description("获取或设置文本框的Text")]
        public string TextContent
        {
            get { return this.GetValue(TextContentProperty) as string; }
            set { this.SetValue(TextContentProperty, value); }
        }

        /// <summary>
        /// txtBsItem_TextChanged writes the trimmed input back here, so binding to TextContent
        /// follows what the user types.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
              DependencyProperty.Register("TextContent", typeof(string), typeof(SearchBsManufacturer),
              new FrameworkPropertyMetadata(new PropertyChangedCallback(TextContentChanged)));

        #endregion

        /// <summary>
        /// 是否隐藏筛选按钮
        /// </summary>
        [Description("是否隐藏筛选按钮")]
        public Boolean IsHideButton
        {
            get { return (Boolean)this.GetValue(IsHideButtonProperty); }
            set { this.SetValue(IsHideButtonProperty, value); }
        }
        /// <summary>
        /// Registered with null metadata, so the default is false.
        /// </summary>
        public static readonly DependencyProperty IsHideButtonProperty =
              DependencyProperty.Register("IsHideButton", typeof(bool), typeof(SearchBsManufacturer), null);

        /// <summary>
        /// 选择项目信息
        /// </summary>
        public AlneDor.Model.BsManufacturer SelectBsItemInfo
        {
            // Plain field, not a dependency property: set only by ReturnValue and reset to null
            // when the text is cleared, so bindings are not notified.
            get { return _selectBsItemInfo; }
            set { _selectBsItemInfo = value; }
        }

        /// <summary>
        /// 是否回车 是：true
        /// </summary>
        public bool IsEnter
        {
            // Set true when typing narrows the list to a single match, and false once a record is
            // actually chosen.
            get { return _isEnter; }
            set { _isEnter = value; }
        }

        #region 方法

        /// <summary>
        /// 根据所选条目编辑表单
        /// </summary>
        /// <param name="itemsGenre"></param>
        private void EditForm(int itemsGenre)
        {
            //药品 2 ，毒麻1 ，自动化3，无功能0
            if (itemsGenre == 2)
            {
                //药品属性
                this.GridBsItem.Columns[4].Visibility = Visibility.Visible;
                // Example: itemsGenre 2 shows column 4 and hides column 5; 3 does the reverse; any
                // other value hides both.
                this.GridBsItem.Columns[5].Visibility = Visibility.Hidden;
            }
            else if (itemsGenre == 3)
            {
                //项目属性
                this.GridBsItem.Columns[4].Visibility = Visibility.Hidden;
                this.GridBsItem.Columns[5].Visibility = Visibility.Visible;
            }
            else
            {
                //1 或者 0
                //临床项目 ,disClinicItems
                this.GridBsItem.Columns[4].Visibility = Visibility.Hidden;
                this.GridBsItem.Columns[5].Visibility = Visibility.Hidden;
            }
        }

        #region 事件

        private void txtBsItem_KeyUp(object sender, KeyEventArgs e)
        {

            // Down moves one row and stops at the last row; Up stops at row 0, so neither wraps
            // around.
            if (e.Key == Key.Down)
            {
                if (this.ItemsSource != null && this.GridBsItem.SelectedIndex < this.GridBsItem.Items.Count - 1)
                {
                    this.GridBsItem.SelectedIndex += 1;
                }
            }
            if (e.Key == Key.Up)
            {
                if (this.GridBsItem.SelectedIndex > 0)
                {
                    this.GridBsItem.SelectedIndex -= 1;
                }
            }

            if (e.Key == Key.PageUp)
            {
                // PageUp jumps 11 rows only if the whole jump fits: from index 15 it goes to 4,
                // but from index 5 it stays at 5.
                if (this.GridBsItem.SelectedIndex - 11 >= 0)
                {
                    this.GridBsItem.SelectedIndex -= 11;
                }
            }

            if (e.Key == Key.PageDown)
            {
                // PageDown likewise needs room for 11 rows: with 20 rows, index 8 moves to 19 but
                // index 9 does not move.
                if (this.ItemsSource != null && this.GridBsItem.SelectedIndex + 11 <= this.GridBsItem.Items.Count - 1)
                {
                    this.GridBsItem.SelectedIndex += 11;
                }
            }

        }

        /// <summary>
        /// 双击时选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_MouseDoubleClick(object sender, System.EventArgs e)
        {
            // The popup is closed even when GetValue returned early without choosing anything.
            this.GetValue(sender, e);

            //无论是否填写完全部是数据，都选择数据后关闭Popup
            this.expPopup.IsOpen = false;
        }

        /// <summary>
        /// 当选中的单元格更改时，自动滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            int rowIndex = this.GridBsItem.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, which the lower bound excludes.
            if (rowIndex >= 0 && rowIndex <= this.GridBsItem.Items.Count) //防止当表为空的时候，选择BUG
            {
                // Keeps the highlighted row visible while it is moved from the text box with the
                // arrow and page keys.
                this.GridBsItem.ScrollIntoView(this.GridBsItem.Items[rowIndex]);
            }

        }

        #region [键盘事件-检索框]
        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_KeyDown(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.D)//Ctrl+D
            {
                // Ctrl+D opens the input-language dialog through the same handler as the mouse,
                // passing null for sender and args.
                ListBoxItem_MouseLeftButtonUp(null, null);
                e.Handled = true;
            }

            if (e.Key == Key.Return)
            {
                // If the global setting is "0" and the popup is closed, Enter filters the text and
                // takes a single match directly; otherwise it takes the row already highlighted in
                // the grid.
                if (AlneDor.Config.Global.IsUserInputList.Trim() == "0" && !expPopup.IsOpen)//空格盲打配置为 1时 不开启此功能,expPopup 为关闭状态
                {
                    string input = this.txtBsItem.Text.Trim();

                    List<AlneDor.Model.BsManufacturer> result = this.Filter(input);

                    // Example: input matching exactly one record picks it at once and leaves the
                    // popup closed; zero or several matches are shown in the popup instead.
                    if (result.Count() == 1)
                    {
                        this.GridBsItem.ItemsSource = result;
                        this.IsEnter = false;
                        // Row 0 is correct because the grid was just bound to the one-element
                        // result.
                        ReturnValue(sender, e, 0);
                        this.expPopup.IsOpen = false;
                    }
                    else
                    {
                        this.GridBsItem.ItemsSource = result;
                        this.expPopup.IsOpen = true;
                    }
                }
                else
                {
                    this.GetValue(GridBsItem, e);
                    expPopup.IsOpen = false;
                }
            }

        }
        #endregion

        #region [过滤]
        /// <summary>
        /// 文本改变时过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only text counts as empty: the selection is cleared, the popup is closed,
            // TextContent is reset and TextChanged is raised.
            if (this.txtBsItem.Text.Trim() == "")
            {
                this.SelectBsItemInfo = null;
                this.expPopup.IsOpen = false;
                TextContent = "";

                if (this.TextChanged != null)
                {
                    this.TextChanged(sender, e);
                }
            }
            else
            {
                string input = this.txtBsItem.Text.Trim();

                if (input.Length > 0)
                {
                    List<AlneDor.Model.BsManufacturer> result = Filter(input);

                    // A single match that came from adding characters (nothing removed) is shown
                    // and selected. When characters were deleted, it falls into the general branch
                    // instead.
                    if (result.Count() == 1 && e.Changes.FirstOrDefault().RemovedLength == 0)
                    {
                        GridBsItem.ItemsSource = result;
                        this.IsChangeText = true;
                        this.IsEnter = true;
                        this.IsChangeText = false;
                        this.expPopup.IsOpen = true;
                        this.GridBsItem.SelectedIndex = 0;
                        // Returning here skips updating TextContent and moving the caret.
                        return;
                    }
                    else
                    {
                        this.GridBsItem.ItemsSource = result;

                        if (result.Count > 0)
                        {
                            // Preselecting the first row lets Enter or a grid Enter take the top
                            // match without using the arrow keys.
                            this.GridBsItem.SelectedIndex = 0;
                        }

                        if ((this._popupCanOpen))
                        {
                            this.expPopup.IsOpen = true;
                        }
                        else
                        {
                            this._popupCanOpen = true;
                        }

                    }

                    // The trimmed text is stored, so spaces typed at either end are not kept in
                    // TextContent.
                    this.TextContent = input;
                }

                // The caret is moved to the end after each filter, so continued typing appends
                // rather than inserts.
                this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
                this.txtBsItem.SelectionLength = 0;

            }
        }
        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private List<AlneDor.Model.BsManufacturer> Filter(string input)
        {
            List<AlneDor.Model.BsManufacturer> listFilter1 = new List<AlneDor.Model.BsManufacturer>();
            List<AlneDor.Model.BsManufacturer> listFilter2 = new List<AlneDor.Model.BsManufacturer>();
            List<AlneDor.Model.BsManufacturer> listFilter3 = new List<AlneDor.Model.BsManufacturer>();
            List<AlneDor.Model.BsManufacturer> listFilter4 = new List<AlneDor.Model.BsManufacturer>();
            // With no list assigned, every search returns an empty list.
            if (this.ItemsSource == null) return listFilter1;
            // Each enabled setting adds its own matches. WbCode and PyCode are compared
            // case-insensitively through ToUpper; Name is compared case-sensitively. If no setting
            // is on, the result is empty.
            if (AlneDor.Config.UserProfiles.IsUserInputWB)
            {
                //五笔 
                listFilter1 = this.ItemsSource.Where(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (AlneDor.Config.UserProfiles.IsUserInputPY)
            {
                //拼音码
                listFilter2 = this.ItemsSource.Where(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (AlneDor.Config.UserProfiles.IsUserInputName)
            {
                listFilter4 = this.ItemsSource.Where(t => t.Name.Contains(input)).ToList();
            }

            // Union drops duplicates by the type's equality, so a record matching several fields
            // is listed once. Order is WbCode matches, then PyCode, then Name; listFilter3 stays
            // empty.
            List<AlneDor.Model.BsManufacturer> result = listFilter1.Union(listFilter2).Union(listFilter3).Union(listFilter4).Distinct().ToList();

            return result;
        }

        #endregion


        /// <summary>
        /// 当作为DataGrid的ItemsSource发生改变时
        /// </summary>
        private void OnItemsSourceHandler()
        {
            this.GridBsItem.ItemsSource = null;
        }

        /// <summary>
        /// 软键盘焦点获取控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opened modally, so the control waits until the dialog closes.
            FrmSetInputLanguage frm = new FrmSetInputLanguage();
            frm.ShowDialog();
        }

        #region [方法]
        private void GetValue(object sender, System.EventArgs e)
        {

            // Nothing is chosen when the list is missing or empty or no grid row is selected.
            if (this.ItemsSource == null) return;
            if (this.ItemsSource.Count < 1) return;
            if (this.GridBsItem.SelectedIndex < 0) return;
            this.IsEnter = false;

            // The row index refers to the grid's current filtered list, not to ItemsSource.
            ReturnValue(sender, e, GridBsItem.SelectedIndex);

        }
        /// <summary>
        /// 返回选择值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="row">选择行</param>
        private void ReturnValue(object sender, System.EventArgs e, int row)
        {

            if (row < 0) return;
            //返回所选值
            List<AlneDor.Model.BsManufacturer> data = (List<AlneDor.Model.BsManufacturer>)this.GridBsItem.ItemsSource;
            if (data == null) return;
            AlneDor.Model.BsManufacturer model = data[row];
            // Assigning Text raises txtBsItem_TextChanged synchronously, which filters again by
            // the name and may reopen the popup. That is why callers close the popup after this
            // returns.
            this.txtBsItem.Text = model.Name;
            IsChangeText = true;
            this.SelectBsItemInfo = model;
            IsChangeText = false;
            if (this.KeyDownUpEvent != null)
            {
                this.KeyDownUpEvent(sender, e);
            }

            // The caret is moved to the end so the chosen name is not left selected.
            this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
            this.txtBsItem.SelectionLength = 0;

        }

        #endregion

        private void GridBsItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the grid takes the highlighted row. Marking it handled stops the grid's own
            // Enter handling from moving the selection.
            if (e.Key == Key.Return)
            {
                this.GetValue(sender, e);
                this.expPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        private void txtBsItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus lets new typing replace the previously chosen name.
            this.txtBsItem.SelectAll();
        }

        #endregion
        #endregion

    }

}
