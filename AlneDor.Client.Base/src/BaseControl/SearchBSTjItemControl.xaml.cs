/*
 * A WPF search box that filters a collection of BsTjItem as the user types and shows the matches
 * in a popup grid to pick from. Each text change runs Filter over ItemsSource and puts the result
 * into GridBsItem, opening expPopup. Arrow and page keys in the text box move the grid selection.
 * Enter, a double-click or Enter in the grid goes through GetValue to ReturnValue, which writes
 * the item's Name into the text box, stores it in SelectBsItemInfo and raises KeyDownUpEvent.
 * ItemsGenre switches two grid columns, and assigning a new ItemsSource clears the grid until the
 * next text change.
 */
#region Using

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Client.Base.BaseForm;

#endregion

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// SearchBsTjItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class SearchBsTjItemControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised by ReturnValue after an item has been picked, passing on the sender and arguments
        /// of the input that picked it.
        /// </summary>
        public event EventHandler KeyDownUpEvent;


        #region DP

        /// <summary>
        /// Default is 0, and the callback runs only on a change, so EditForm does not run until the
        /// property is first set to something else.
        /// </summary>
        public static readonly DependencyProperty ItemsGenreProperty =
           DependencyProperty.Register("ItemsGenre", typeof(int), typeof(SearchBsTjItemControl),
                   new PropertyMetadata(new PropertyChangedCallback(ItemsGenreChanged)));

        private static void ItemsGenreChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SearchBsTjItemControl target = (SearchBsTjItemControl)d;
            if (e.OldValue != e.NewValue)
            {
                target.ItemsGenreChanged(e.NewValue);
            }
        }

        /// <summary>
        /// 项目类别
        /// </summary>
        public int ItemsGenre
        {
            get { return (int)GetValue(ItemsGenreProperty); }
            set { SetValue(ItemsGenreProperty, value); }
        }

        private void ItemsGenreChanged(object newValue)
        {
            if (newValue != null && newValue is int)
            {
                EditForm(int.Parse(newValue.ToString()));
            }
        }

        /// <summary>
        /// The callback runs only when a different collection instance is assigned. Adding items to
        /// the current collection does not clear the grid.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<BsTjItem>), typeof(SearchBsTjItemControl),
                    new PropertyMetadata(new PropertyChangedCallback(OnItemsSourceChanged)));

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SearchBsTjItemControl target = (SearchBsTjItemControl)d;
            if (e.OldValue != e.NewValue)
            {
                target.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        public ObservableCollection<BsTjItem> ItemsSource
        {
            get { return (ObservableCollection<BsTjItem>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (newValue != null && newValue is ObservableCollection<BsTjItem>)
            {
                OnItemsSourceHandler();
            }
        }

       
        /// <summary>
        /// Mirrors the text box both ways: txtBsItem_TextChanged writes this property, and this
        /// callback writes the text box when the string differs.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
                DependencyProperty.Register("TextContent", typeof(string), typeof(SearchBsTjItemControl),
                        new FrameworkPropertyMetadata(new PropertyChangedCallback(TextContentChanged)));

        public static void TextContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SearchBsTjItemControl).TextContentChanged(e.OldValue, e.NewValue);
        }

        private void TextContentChanged(object oldValue, object newValue)
        {
            if (oldValue as string != newValue as string)
            {
                txtBsItem.Text = newValue as string;
            }
        }

        /// <summary>
        /// 获取或设置文本框的Text
        /// </summary>
        [System.ComponentModel.Description("获取或设置文本框的Text")]
        public string TextContent
        {
            get { return (string)GetValue(TextContentProperty); }
            set { SetValue(TextContentProperty, value); }
        }

        /// <summary>
        /// 当前选择的业务项目信息
        /// </summary>
        public BsTjItem SelectBsItemInfo
        {
            // Set by ReturnValue when a row is picked, and set to null when the text box is
            // emptied.
            get { return _selectBsItemInfo; }
            set { _selectBsItemInfo = value; }
        }

        /// <summary>
        /// True after typing narrows the list to a single match. False again once a row is picked
        /// through GetValue or the Enter path.
        /// </summary>
        public bool IsEnter
        {
            get { return _isEnter; }
            set { _isEnter = value; }
        }

        #endregion


        #region field

        private BsTjItem _selectBsItemInfo;

        bool _popupCanOpen = true;
        private bool IsChangeText = false;
        private bool _isEnter = false;
        #endregion

        #region Constructor

        /// <summary>
        /// An UndoLimit of 0 turns off the text box's undo history.
        /// </summary>
        public SearchBsTjItemControl()
        {
            InitializeComponent();
            this.txtBsItem.Focus();
            this.txtBsItem.UndoLimit = 0;
        }

        #endregion

        #region event

        /// <summary>
        /// 根据类型编辑列表
        /// </summary>
        /// <param name="itemsGenre"></param>
        private void EditForm(int itemsGenre)
        {
            // Genre 2 shows only column 4 and genre 3 shows only column 5. Any other value hides
            // both. The grid needs at least six columns for these indexes.
            if (itemsGenre == 2)
            {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Visible;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (itemsGenre == 3)
            {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Collapsed;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.GridBsItem.Columns[4].Visibility = System.Windows.Visibility.Collapsed;
                this.GridBsItem.Columns[5].Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// If no row is selected (index -1), Down selects row 0. Up stops at row 0.
        /// </summary>
        private void txtBsItem_KeyUp(object sender, KeyEventArgs e)
        {     
            if (e.Key == Key.Down)
            {
                if (this.ItemsSource != null && this.GridBsItem.SelectedIndex < this.GridBsItem.Items.Count - 1)
                {
                    this.GridBsItem.SelectedIndex++;
                }
            }
            if (e.Key == Key.Up)
            {
                if (this.GridBsItem.SelectedIndex > 0)
                {
                    this.GridBsItem.SelectedIndex--;
                }
            }
            if (e.Key == Key.PageUp)
            {
                // Paging moves by 11 rows. It only moves when the whole step stays inside the
                // list. For example, from row 5 PageUp does nothing, because 5 - 11 is below 0.
                if (this.GridBsItem.SelectedIndex - 11 >= 0)
                    this.GridBsItem.SelectedIndex = this.GridBsItem.SelectedIndex - 11;
            }
            if (e.Key == Key.PageDown)
            {
                // PageDown from row 13 of 25 rows moves to 24, the last row. From row 14 it does
                // nothing.
                if (this.ItemsSource != null && this.GridBsItem.SelectedIndex + 11 <= this.GridBsItem.Items.Count - 1)
                    this.GridBsItem.SelectedIndex = this.GridBsItem.SelectedIndex + 11;
            }
        }

        /// <summary>
        /// Picks the selected row and then closes the popup, because setting the text in
        /// ReturnValue re-runs the filter and can reopen it.
        /// </summary>
        private void GridBsItem_MouseDoubleClick(object sender, EventArgs e)
        {
            GetValue(sender, e);
            expPopup.IsOpen = false;
        }

        /// <summary>
        /// Keeps the row selected from the keyboard visible. An index of -1, meaning no selection,
        /// is skipped.
        /// </summary>
        private void GridBsItem_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            int index = GridBsItem.SelectedIndex;
            if (index >= 0 && index <= GridBsItem.Items.Count)
                GridBsItem.ScrollIntoView(GridBsItem.Items[index]);
        }

        private void txtBsItem_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+D opens the input-language dialog. Handled keeps the D from reaching the text
            // box.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.D)
            {
                this.ListBoxItem_MouseLeftButtonUp(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Enter)
            {
                //禁用弹出层打开则找到精确条码
                if (Global.IsUserInputList.Trim() == "0" && !this.expPopup.IsOpen)
                {
                    // Example: if "AB" matches exactly one item, that item is picked as row 0 of
                    // the new list without showing the popup. If it matches none or several, they
                    // are shown in the popup.
                    string txtCondition = this.txtBsItem.Text.Trim();
                    ObservableCollection<BsTjItem> filteredList = this.Filter(txtCondition);
                    if (filteredList.Count() == 1)
                    {
                        this.GridBsItem.ItemsSource = filteredList;
                        IsEnter = false;
                        ReturnValue(sender, e, 0);
                        this.expPopup.IsOpen = false;
                        return;
                    }
                    this.GridBsItem.ItemsSource = filteredList;
                    this.expPopup.IsOpen = true;
                }
                else
                {
                    // When the list is enabled or already open, Enter takes whichever row is
                    // selected in the grid.
                    GetValue(this.GridBsItem, e);
                    this.expPopup.IsOpen = false;
                }

            }
        }

        private void txtBsItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs again when ReturnValue writes a picked item's name, so a pick also refilters on
            // that name.
            TextContent = (sender as TextBox).Text;
            // Text that is empty or only spaces clears the selection and hides the list.
            if (this.txtBsItem.Text.Trim() == "") { SelectBsItemInfo = null; this.expPopup.IsOpen = false; return; }
            if (IsChangeText)
            {
                e.Handled = true;
            }
            string txtCondition = this.txtBsItem.Text.Trim();
            if (txtCondition.Length > 0)
            {
                ObservableCollection<BsTjItem> filteredList = this.Filter(txtCondition);
                // A single match counts only when the edit removed nothing. Typing "A" then "B"
                // down to one item sets IsEnter, but deleting back to one match takes the general
                // path below.
                if (filteredList.Count() == 1 && (e.Changes.Count == 0 || e.Changes.First().RemovedLength == 0))
                {
                    this.GridBsItem.ItemsSource = filteredList;
                    IsChangeText = true;
                    IsEnter = true;
                    IsChangeText = false;
                    this.expPopup.IsOpen = true;
                    return;
                }
                this.GridBsItem.ItemsSource = filteredList;

                if (_popupCanOpen)
                {
                    this.expPopup.IsOpen = true;
                }
                else
                {
                    _popupCanOpen = true;
                }
            }

            // Puts the caret at the end after each change so further typing appends.
            this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
            this.txtBsItem.SelectionLength = 0;

        }

        /// <summary>
        /// 过滤数据源
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private ObservableCollection<BsTjItem> Filter(string input)
        {
            // Each enabled field in UserProfiles gives its own match list. If no flag is set, the
            // result is empty.
            ObservableCollection<BsTjItem> Filted = new ObservableCollection<BsTjItem>();
            ObservableCollection<BsTjItem> PyFilted = new ObservableCollection<BsTjItem>();
            ObservableCollection<BsTjItem> CodeFilted = new ObservableCollection<BsTjItem>();
            ObservableCollection<BsTjItem> NameFilted = new ObservableCollection<BsTjItem>();
            if (this.ItemsSource == null) return Filted;
            if (UserProfiles.IsUserInputWB)
            {
                // WbCode, PyCode and Code are matched ignoring case through ToUpper. Name is
                // matched with a plain, case-sensitive Contains.
                Filted = new ObservableCollection<BsTjItem>(this.ItemsSource.Where(t => t.WbCode.ToUpper().Contains(input.ToUpper())));
            }
            if (UserProfiles.IsUserInputPY)
            {
                PyFilted = new ObservableCollection<BsTjItem>(this.ItemsSource.Where(t => t.PyCode.ToUpper().Contains(input.ToUpper())));
            }
            if (UserProfiles.IsUserInputCode)
            {
                CodeFilted = new ObservableCollection<BsTjItem>(this.ItemsSource.Where(t => t.Code.ToUpper().Contains(input.ToUpper())));
            }
            if (UserProfiles.IsUserInputName)
            {
                NameFilted = new ObservableCollection<BsTjItem>(this.ItemsSource.Where(t => t.Name.Contains(input)));
            }      
            //去掉重复项
            return new ObservableCollection<BsTjItem>(Filted.Union(PyFilted).Union(CodeFilted).Union(NameFilted).Distinct());
        }

        private void OnItemsSourceHandler()
        {
            // Drops results taken from the previous source so they cannot be picked. The grid
            // fills again on the next text change.
            this.GridBsItem.ItemsSource = null;
        }

        /// <summary>
        /// Also called directly by Ctrl+D, with both arguments null.
        /// </summary>
        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrmSetInputLanguage frmSetInputLanguage = new FrmSetInputLanguage();
            frmSetInputLanguage.ShowDialog();
        }

        private void GetValue(Object sender, EventArgs e)
        {

            // Needs a non-empty source and a selected row. Otherwise nothing is picked and IsEnter
            // keeps its value.
            if (this.ItemsSource == null || this.ItemsSource.Count < 1) return;
            if (this.GridBsItem.SelectedIndex < 0) return;
            IsEnter = false;
            // Converts the selected item into its index in the grid's current filtered list, which
            // is the list ReturnValue indexes into.
            ReturnValue(sender, e, ((System.Collections.IList)GridBsItem.ItemsSource).IndexOf(GridBsItem.SelectedItem));
        }

        /// <summary>
        /// Row is an index into the grid's current ItemsSource, which is expected to be a list
        /// produced by Filter.
        /// </summary>
        private void ReturnValue(Object sender, EventArgs e, int row)
        {
            if (row < 0) return;
            #region MyRegion
            ObservableCollection<BsTjItem> lst = (ObservableCollection<BsTjItem>)this.GridBsItem.ItemsSource;
            if (lst == null) return;
            BsTjItem _bs = lst[row];
            // Setting Text re-runs txtBsItem_TextChanged. Callers close the popup after this call
            // for that reason.
            this.txtBsItem.Text = _bs.Name;
            IsChangeText = true;
            // Assigned after Text so that the empty-text branch of TextChanged, which fires for an
            // empty Name, cannot leave it null.
            SelectBsItemInfo = _bs;
            IsChangeText = false;
            if (KeyDownUpEvent != null)
            {
                KeyDownUpEvent(sender, e);
            }
            // Moves the caret to the end of the inserted name.
            this.txtBsItem.SelectionStart = txtBsItem.Text.Length;
            this.txtBsItem.SelectionLength = 0;
            #endregion
        }

        private void GridBsItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                GetValue(sender, e);
                this.expPopup.IsOpen = false;
                // Marking the preview handled keeps the DataGrid from also processing Enter, which
                // would move its selection down a row.
                e.Handled = true;
            }
        }

        private void txtBsItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus lets new typing replace the previous search text.
            this.txtBsItem.SelectAll();
        }

        #endregion
    }
}
