/*
 * A search box for BsDis records. Each edit filters ItemsSource by WB code, PY code or name, as
 * the user profile allows, and shows the matches in a DataGrid inside a popup. The user picks a
 * row with the arrow and page keys, Enter or a double-click. Picking a row writes its name into
 * the text box, stores the record in SelectBsItemInfo and raises KeyDownUpEvent. TextContent
 * carries text both ways: setting it replaces the text box content, and edits write the trimmed
 * input back. Setting ItemsSource clears the grid until the next edit filters again.
 */
#pragma warning disable 1591, 0108

using System.Linq;

namespace AlneDor.Client.Base.BaseControl {
    
    
    /// <summary>
    /// Interaction logic for SearchBsDisControl.xaml
    /// </summary>
    public partial class SearchBsDisControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        
        /// <summary>
        /// SearchBsDisControl.xaml 的交互逻辑
        /// </summary>
        public SearchBsDisControl() {
            // InitializeComponent creates txtBsItem, GridBsItem and expPopup, so it must run
            // before any of them is touched.
            this.InitializeComponent();

            //设置文本框获取焦点
            this.txtBsItem.Focus();

            //去除撤销限制
            this.txtBsItem.UndoLimit = 0;
        }
        #region 初始化
        /// <summary>
        /// Raised by ReturnValue after a chosen row's name and record have been stored, with the
        /// sender and args of the handler that started the pick.
        /// </summary>
        public event System.EventHandler KeyDownUpEvent;

        /// <summary>
        /// Raised only when the text becomes empty or whitespace, after the selection and
        /// TextContent have been cleared.
        /// </summary>
        public event System.EventHandler TextChanged;
        /// <summary>
        /// 业务来源(自动匹配Grid列的隐藏和显示)
        /// </summary>
        /// <param name="newValue"></param>
        private void ItemsGenreChanged(object newValue) {
            // Only a boxed int reaches EditForm; null or any other type leaves the columns as they
            // are.
            if (newValue != null && newValue is int) {
                this.EditForm(int.Parse(newValue.ToString()));
            }
        }
        /// <summary>
        /// 输入栏数据源
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.BsDis> ItemsSource {
            get {
                // No default value is registered, so this is null until a list is assigned.
                return ((System.Collections.Generic.List<AlneDor.Model.BsDis>)(this.GetValue(ItemsSourceProperty)));
            }
            set {
                this.SetValue(ItemsSourceProperty, value);
            }
        }
        /// <summary>
        /// 监听数据源变化
        /// </summary>
        /// <param name="d">传进来的所有对象</param>
        /// <param name="e">数据源修改元素参数</param>
        private static void OnItemsSourceChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
            // The property is registered with this control as owner, so d is the control whose
            // list changed.
            AlneDor.Client.Base.BaseControl.SearchBsDisControl s = ((AlneDor.Client.Base.BaseControl.SearchBsDisControl)(d));
            // This is a reference comparison, so a new list with the same contents still counts as
            // a change.
            if ((e.OldValue != e.NewValue)) {
                s.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }
        /// <summary>
        /// 数据源变化时触发OnItemsSourceHandler();
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnItemsSourceChanged(object oldValue, object newValue) {
            if ((newValue != null) && (newValue is System.Collections.Generic.List<AlneDor.Model.BsDis>)) {
                this.OnItemsSourceHandler();
            }
        }
        /// <summary>
        /// 文本框TEXT监听修改
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        public static void TextContentChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
            (d as AlneDor.Client.Base.BaseControl.SearchBsDisControl).TextContentChanged(e.OldValue, e.NewValue);
        }
        /// <summary>
        /// 当文本框中的TEXT改变时,触发txtBsItem.Text = newValue as string;
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        void TextContentChanged(object oldValue, object newValue) {
            // Assigning Text raises txtBsItem_TextChanged, which may write the trimmed text back
            // to TextContent; the callback runs only when the value really differs, so this does
            // not loop forever.
            this.txtBsItem.Text = newValue as string;
        }
        /// <summary>
        /// 获取或设置文本框的Text
        /// </summary>
        [System.ComponentModel.Description("获取或设置文本框的Text")]
        public string TextContent {
            get {
                return ((string)(this.GetValue(TextContentProperty)));
            }
            set {
                this.SetValue(TextContentProperty, value);
            }
        }
        /// <summary>
        /// 是否隐藏筛选按钮
        /// </summary>
        [System.ComponentModel.Description("是否隐藏筛选按钮")]
        public bool IsHideButton {
            get {
                return ((bool)(this.GetValue(IsHideButtonProperty)));
            }
            set {
                this.SetValue(IsHideButtonProperty, value);
            }
        }

        /// <summary>
        /// No default value is given, so the property starts as null.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ItemsSourceProperty = System.Windows.DependencyProperty.Register("ItemsSource", typeof(System.Collections.Generic.List<AlneDor.Model.BsDis>), typeof(SearchBsDisControl), new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(OnItemsSourceChanged)));

        public static readonly System.Windows.DependencyProperty TextContentProperty = System.Windows.DependencyProperty.Register("TextContent", typeof(string), typeof(AlneDor.Client.Base.BaseControl.SearchBsDisControl), new System.Windows.FrameworkPropertyMetadata(new System.Windows.PropertyChangedCallback(TextContentChanged)));

        /// <summary>
        /// Defaults to false; no change callback is registered in this code.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsHideButtonProperty = System.Windows.DependencyProperty.Register("IsHideButton", typeof(bool), typeof(AlneDor.Client.Base.BaseControl.SearchBsDisControl), new System.Windows.PropertyMetadata(false));

        /// <summary>
        /// Set by ReturnValue when a row is picked, and cleared when the text becomes blank.
        /// </summary>
        private AlneDor.Model.BsDis _selectBsItemInfo;

        /// <summary>
        /// Grid当前数据源
        /// </summary>
        public AlneDor.Model.BsDis SelectBsItemInfo {
            get {
                return this._selectBsItemInfo;
            }
            set {
                this._selectBsItemInfo = value;
            }
        }

        /// <summary>
        /// 是否正在使用回车选择
        /// </summary>
        private bool _isEnter = false;

        /// <summary>
        /// Set to true when typing leaves exactly one match. GetValue and the single-match Enter
        /// path set it back to false.
        /// </summary>
        public bool IsEnter
        {
            get { return _isEnter; }
            set { _isEnter = value; }
        }
        #endregion

        /// <summary>
        /// 初始化时自动匹配Grid列
        /// </summary>
        /// <param name="itemsGenre">业务来源</param>
        private void EditForm(int itemsGenre) {
            // Assumes the grid has at least six columns. Genre 2 shows only column 4, genre 3
            // shows only column 5, and any other value hides both.
            if (itemsGenre == 2) {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Visible;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Collapsed;                
            }
            else if (itemsGenre == 3) {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Collapsed;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Visible;                
            } else {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Collapsed;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #region 键盘事件
        /// <summary>
        /// 键盘抬起事件
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">键盘按键参数</param>
        private void txtBsItem_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            // Handled on KeyUp, so the selection moves once per key release.
            if (e.Key == System.Windows.Input.Key.Down) {
                if (this.ItemsSource != null) {
                    // The bound is taken from the grid's filtered rows, not from
                    // ItemsSource.Count.
                    if (this.GridBsItem.SelectedIndex < this.GridBsItem.Items.Count - 1)
                    {
                        this.GridBsItem.SelectedIndex = this.GridBsItem.SelectedIndex + 1;
                    }
                }
            }

            if (e.Key == System.Windows.Input.Key.Up)
            {
                // With no selection (index -1) or at the first row, Up does nothing.
                if (this.GridBsItem.SelectedIndex > 0)
                {
                    this.GridBsItem.SelectedIndex = this.GridBsItem.SelectedIndex - 1;
                }
            }
            if (e.Key == System.Windows.Input.Key.Prior)
            {
                // Page Up moves 11 rows only if the result stays at 0 or above. From 15 it goes
                // to 4 and from 11 to 0; from 10 it stays.
                if (this.GridBsItem.SelectedIndex - 11 >= 0)
                {
                    this.GridBsItem.SelectedIndex = this.GridBsItem.SelectedIndex - 11;
                }
            }

            if (e.Key == System.Windows.Input.Key.Next)
            {
                if (this.ItemsSource != null)
                {
                    // Page Down moves 11 rows only if it lands on a row shown. With 20 rows, 8
                    // goes to 19 but 9 stays.
                    if (this.GridBsItem.SelectedIndex + 11 <= this.GridBsItem.Items.Count - 1)
                    {
                        this.GridBsItem.SelectedIndex = this.GridBsItem.SelectedIndex + 11;
                    }
                }
            }
        }
        /// <summary>
        /// 下拉列表双击事件
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        private void GridBsItem_MouseDoubleClick(object sender, System.EventArgs e) {
            // GetValue runs first because the text change it causes can reopen the popup; closing
            // it afterwards keeps it closed.
            this.GetValue(sender, e);
            this.expPopup.IsOpen = false;
        }
        private void GridBsItem_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            // Scrolls the newly selected row into view, so keyboard moves never leave it off
            // screen.
            int selectedIndex = this.GridBsItem.SelectedIndex;
            if (selectedIndex >= 0 && ( !(selectedIndex > this.GridBsItem.Items.Count)))
                this.GridBsItem.ScrollIntoView(this.GridBsItem.Items[selectedIndex]);
        }
        #endregion
        #region 设置显示
        /// <summary>
        /// 文本框按键事件
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        private void txtBsItem_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Ctrl+D opens the input language dialog; marking the key handled keeps the "d" out of
            // the text box.
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control
                && e.Key == System.Windows.Input.Key.D)
            {
                this.ListBoxItem_MouseLeftButtonUp(null,null);
                e.Handled = true;
            }
            // Enter has two paths. If the IsUserInputList setting is "0" and the popup is closed,
            // it filters again. Otherwise it takes the selected grid row.
            if (e.Key == System.Windows.Input.Key.Return) {
                //输入回车 如果当前DLL是老的 窗体还VISBLE 则直接表格里面获取值
                if (AlneDor.Config.Global.IsUserInputList.Trim() == "0" && !this.expPopup.IsOpen) {
                    string input = this.txtBsItem.Text.Trim();
                    System.Collections.Generic.List<AlneDor.Model.BsDis> result = this.Filter(input);
                    // A single match is loaded into the grid but not written into the text box,
                    // and the popup stays closed.
                    if (result.Count() == 1)
                    {
                        this.GridBsItem.ItemsSource = result;
                        this.IsEnter = false;
                        return;
                    }
                    
                    this.GridBsItem.ItemsSource = result;
                    expPopup.IsOpen = true;
                }
                else {
                    // Taking the row first matters, because ReturnValue's text change can reopen
                    // the popup before it is closed here.
                    this.GetValue(GridBsItem, e);
                    this.expPopup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// When false, the next edit with text leaves the popup alone and resets the flag to true,
        /// so only one edit is skipped.
        /// </summary>
        private bool _popupCanOpen = true;//TextChanged 状态避免popup打开
        bool IsChangeText = false;
        /// <summary>
        /// 输入栏数据变化
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        private void txtBsItem_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            // Whitespace-only text counts as empty, so TextContent becomes "" rather than the
            // spaces.
            if (this.txtBsItem.Text.Trim() == "") {
                this.SelectBsItemInfo = null;
                expPopup.IsOpen = false;
                this.TextContent = "";
                if (this.TextChanged != null) {
                    this.TextChanged(sender, e);
                }
            } else {
                string input = txtBsItem.Text.Trim();

                if (input.Length > 0) {
                    System.Collections.Generic.List<AlneDor.Model.BsDis> result = Filter(input);
                    // A single match counts only when the edit removed nothing. For example,
                    // typing a letter that narrows the list to one row opens the popup with that
                    // row selected. Deleting back to one match takes the normal path below. This
                    // branch returns early, so TextContent is not updated and the caret is not
                    // moved.
                    if (result.Count() == 1 && e.Changes.FirstOrDefault().RemovedLength == 0)
                    {
                        this.GridBsItem.ItemsSource = result;
                        IsChangeText = true;
                        this.IsEnter = true;
                        IsChangeText = false;
                        expPopup.IsOpen = true;
                        this.GridBsItem.SelectedIndex = 0;
                        return;
                    }
                
                    // Every other case shows all matches and preselects the first, so Enter or a
                    // double-click can take it right away.
                    this.GridBsItem.ItemsSource = result;
                    if (result.Count > 0) {
                        GridBsItem.SelectedIndex = 0;
                    }
                    
                    if (_popupCanOpen)
                    {
                        expPopup.IsOpen = true;
                    }
                    else
                    {
                        _popupCanOpen = true;
                    }
                    // Stores the trimmed input, so leading or trailing spaces typed by the user
                    // never reach TextContent.
                    this.TextContent = input;
                }
                // Puts the caret at the end with nothing selected, so typing continues after the
                // current text.
                this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
                txtBsItem.SelectionLength = 0;
            }
        }
        #endregion
        /// <summary>
        /// 过滤方法
        /// </summary>
        /// <param name="input">过滤对象</param>
        /// <returns></returns>
        private System.Collections.Generic.List<AlneDor.Model.BsDis> Filter(string input) {
            //按照拼音,五笔,名称进行匹配
            System.Collections.Generic.List<AlneDor.Model.BsDis> listWBName = new System.Collections.Generic.List<AlneDor.Model.BsDis>();
            // Each list gathers the matches from one search field; the lists are merged at the
            // end.
            System.Collections.Generic.List<AlneDor.Model.BsDis> listPYNmae = new System.Collections.Generic.List<AlneDor.Model.BsDis>();
            System.Collections.Generic.List<AlneDor.Model.BsDis> listCOdeName = new System.Collections.Generic.List<AlneDor.Model.BsDis>();
            System.Collections.Generic.List<AlneDor.Model.BsDis> listDebasename = new System.Collections.Generic.List<AlneDor.Model.BsDis>();
            // With no data source, the result is an empty list.
            if (this.ItemsSource == null) return listWBName;
            if (AlneDor.Config.UserProfiles.IsUserInputWB) {
                // WB and PY matching compare upper-cased strings, so "zx" matches a code such as
                // "ZXAB". Name matching below is case-sensitive.
                listWBName = this.ItemsSource.Where(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (AlneDor.Config.UserProfiles.IsUserInputPY) {
                listPYNmae = this.ItemsSource.Where(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList();
            }
            if (AlneDor.Config.UserProfiles.IsUserInputName) {
                listDebasename = this.ItemsSource.Where(t => t.Name.Contains(input)).ToList();
            }

            // Union drops duplicates by the element's equality, so a record found by both WB and
            // PY appears once. Results keep their order: WB matches first, then PY, then name. If
            // all three profile flags are off, the result is empty.
            return listWBName.Union(listPYNmae).Union(listCOdeName).Union(listDebasename).Distinct().ToList();
        }
        /// <summary>
        /// 数据源改变触发布给GridBsItem重置数据源事件
        /// </summary>
        private void OnItemsSourceHandler() {
            // Only the grid's list is cleared; the popup shows no rows until the next edit filters
            // the new source.
            this.GridBsItem.ItemsSource = null;
        }
        /// <summary>
        /// 显示输入法界面
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        private void ListBoxItem_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            AlneDor.Client.Base.BaseForm.FrmSetInputLanguage tmp = new AlneDor.Client.Base.BaseForm.FrmSetInputLanguage();
            // ShowDialog is modal and blocks the key or mouse handler until the dialog closes.
            tmp.ShowDialog();
        }
        #region  设置初值,赋值,并触发事件

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        private void GetValue(object sender, System.EventArgs e) // 获取信息
        {
            // Returns without changes when there is no data or no selected row.
            if (this.ItemsSource == null || this.ItemsSource.Count < 1) return;
            if (this.GridBsItem.SelectedIndex < 0) return;
            this.IsEnter = false;
            // The index is looked up in the grid's filtered list, not in ItemsSource, because
            // ReturnValue reads from that same filtered list.
            this.ReturnValue(sender, e, ((System.Collections.IList)GridBsItem.ItemsSource).IndexOf(GridBsItem.SelectedItem));
        }
        /// <summary>
        /// 赋值,并触发事件
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        /// <param name="row"></param>
        private void ReturnValue(object sender, System.EventArgs e, int row) { //赋值,并触发事件
            if (row < 0) return;
            // The grid's source is set only from Filter results or null in this class, so the cast
            // matches.
            System.Collections.Generic.List<AlneDor.Model.BsDis> source = (System.Collections.Generic.List<AlneDor.Model.BsDis>)this.GridBsItem.ItemsSource;
            if (source == null) return;
            AlneDor.Model.BsDis bs = source[row];

            // Assigning Text runs txtBsItem_TextChanged at once, which filters by the chosen name
            // and may reopen the popup or set IsEnter. This happens before SelectBsItemInfo is
            // assigned.
            txtBsItem.Text = bs.Name;
            this.IsChangeText = true;
            this.SelectBsItemInfo = bs;
            this.IsChangeText = false;
            // Subscribers can read SelectBsItemInfo, which already holds the chosen record.
            if (this.KeyDownUpEvent != null) {
                this.KeyDownUpEvent(sender, e);
            }
            // The text changed above, so the caret is moved to the end again with no selection.
            this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
            this.txtBsItem.SelectionLength = 0;
        }
        #endregion
        /// <summary>
        /// 下拉列表回车事件
        /// </summary>
        /// <param name="sender">方法内置参数</param>
        /// <param name="e">方法内置参数</param>
        private void GridBsItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Handled in the preview phase and marked handled, so Enter picks the row and the
            // DataGrid does not also act on the key.
            if (e.Key == System.Windows.Input.Key.Return) {
                this.GetValue(sender, e);
                this.expPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        private void txtBsItem_GotFocus(object sender, System.Windows.RoutedEventArgs e) {
            // Selecting all on focus lets the first keystroke replace the old text.
            this.txtBsItem.SelectAll();
        }
    }
}

#pragma warning restore 1591
