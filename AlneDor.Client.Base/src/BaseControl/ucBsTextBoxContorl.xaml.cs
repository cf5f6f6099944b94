/*
 * Implements a lookup text box for items. A background task builds the searchable item list from
 * the local cache. Each text change filters that list by the search fields enabled in UserProfiles
 * and shows the matches in a popup grid. Enter, a double-click or Enter inside the grid all end in
 * ReturnValue, which writes the name, sets ItemID and raises KeyDownUpEvent. Setting ItemID
 * fetches the full record from the service and rewrites the text, while clearing the text resets
 * ItemID and raises EmptyEvent. The flags _popupCanOpen and IsChangeText tell the TextChanged
 * handler which text writes come from code rather than typing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using System.ComponentModel;

using AlneDor.Client.Base.BaseForm;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// BsTextBoxContorl.xaml 的交互逻辑
    /// </summary>
    public partial class BsTextBoxContorl : UserControl
    {
        /// <summary>
        /// Registered with a change callback, so setting TextContent from code or a binding writes
        /// the new string into the inner text box.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(BsTextBoxContorl),
            new FrameworkPropertyMetadata(TextContentChanged));

        /// <summary>
        /// 该方法实现文本框TextContent属性变化时更新界面
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        public static void TextContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BsTextBoxContorl).TextContentChanged(e.OldValue, e.NewValue);
        }

        /// <summary>
        /// 值改变刷新
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void TextContentChanged(object oldValue, object newValue)
        {
            // Equal strings, or two values that are both not strings, leave the text box
            // untouched.
            if (oldValue as string != newValue as string)
            {
                // Clearing _popupCanOpen before writing Text makes the synchronous TextChanged
                // handler fill the grid without opening the popup. Text pushed in from outside
                // therefore never pops up a suggestion list, and the handler sets the flag back to
                // true when it consumes it.
                _popupCanOpen = false;
                txtBsItem.Text = newValue as string;
                // Restores the flag when the handler did not consume it, for example when the new
                // text is blank and the handler takes its clearing branch instead.
                _popupCanOpen = true;
            }
        }

        /// <summary>
        /// 获取或设置文本框的Text
        /// </summary>
        [Description("获取或设置文本框的Text")]
        public string TextContent
        {
            get { return (string)GetValue(TextContentProperty); }
            set { SetValue(TextContentProperty, value); }
        }

        /// <summary>
        /// 焦点控住文本框 
        /// </summary>
        public void TextFocus()
        { 
            // Moves the caret into the inner box and selects all of its text, so the next
            // keystroke replaces the whole current entry.
            txtBsItem.Focus();
            txtBsItem.SelectAll();
        }

        /// <summary>
        /// 值改变是否刷新
        /// </summary>
        public void TextChanged()
        {
            // Uses the same blank test as the TextChanged handler, so whitespace-only text also
            // counts as empty and clears the selection.
            if (txtBsItem.Text.Trim() == "")
                ItemID = 0;
        }

        /// <summary>
        /// 清除所选项目
        /// </summary>
        public void DeleteSelectItem()
        {
            // Goes through the ItemID setter, which empties the text and drops SelectBsItemInfo.
            // If the text was not already empty, that write raises TextChanged and with it
            // EmptyEvent.
            ItemID = 0;
        }

        /// <summary>
        /// 文本框
        /// </summary>
        public TextBox TxtBsItem
        {
            // Returns the live inner TextBox itself, so anything a caller changes on it acts
            // directly on the control.
            get { return txtBsItem; }
        }

        ///<summary>
        ///输入返回事件
        ///</summary> 
        public event EventHandler KeyDownUpEvent;  //定于按键事件 

        /// <summary>
        /// 一组项目
        /// </summary>
        private List<uspBsItemMiniQry> _lstBsItemMini = new List<uspBsItemMiniQry>();

        /// <summary>
        /// 一组项目
        /// </summary>
        public List<uspBsItemMiniQry> LstBsItemMini
        {
            // Every search filters this list. It starts empty and is replaced as a whole when the
            // background load finishes, so typing before then finds no matches.
            get { return _lstBsItemMini; }
            set { _lstBsItemMini = value; }
        }

        /// <summary>
        /// 非: 2
        /// </summary>
        private int _lsInOut = 2;

        /// <summary>
        /// 非: 2
        /// </summary>
        public int LsInOut
        {
            // Defaults to 2; in this file it is read only in the Loaded handler.
            get { return _lsInOut; }
            set { _lsInOut = value; }
        }

        /// <summary>
        /// 检索、诊疗项目表
        /// </summary>
        private string _lsRpType = string.Empty;

        /// <summary>
        /// 检索、诊疗项目表
        /// </summary>
        public string LsRpType
        {
            get { return _lsRpType; }
            set { _lsRpType = value; }
        }

        /// <summary>
        /// 检索显示信息（0：项目名称，1：项目编码）
        /// </summary>
        private bool isCode = false;

        /// <summary>
        /// 检索显示信息（0：项目名称，1：项目编码）
        /// </summary>
        public bool IsCode
        {
            // When true, a chosen item is shown by its Code instead of its Name, as applied in the
            // ItemID setter.
            get { return isCode; }
            set { isCode = value; }
        }

        /// <summary>
        /// 是否筛选项目主键、是否启用为0的项目
        /// </summary>
        private bool _isFiltIsActive = true;

        /// <summary>
        /// 是否筛选项目主键、是否启用为0的项目
        /// </summary>
        public bool IsFiltIsActive
        {
            // When true, which is the default, the background load keeps only items whose IsActive
            // is set. A change takes effect on the next load, so call Refresh afterwards.
            get { return _isFiltIsActive; }
            set { _isFiltIsActive = value; }
        }

        /// <summary>
        /// 刷新检索库
        /// </summary>
        public void Refresh()
        {
            // Starts a rebuild of LstBsItemMini on a background task and returns before the list
            // is replaced.
            AsyncTaskLoadRpTypeData();
        }


        /// <summary>
        /// 选中的项目
        /// </summary>
        private int _ItemID;
        
        /// <summary>
        /// 选中的项目
        /// </summary>
        public int ItemID
        {
            get { return _ItemID; }
            // A non-zero ID causes a synchronous service call on the calling thread and then a
            // rewrite of the text box. That write raises TextChanged, which refilters the grid and
            // opens the popup unless the caller closes it afterwards, as the callers of
            // ReturnValue do.
            set 
            {
                _ItemID = value;
                // Zero means no item is selected.
                if (value == 0)
                {
                    // Writing empty text runs the blank branch of the TextChanged handler, which
                    // sets ItemID to 0 again and raises EmptyEvent before this setter finishes.
                    txtBsItem.Text = string.Empty;
                    SelectBsItemInfo = null; 
                }
                else
                {
                    // Looks up the full record for the ID; only the first row returned is used.
                    List<uspBsItemSelectQry> lstBsItem = Service.BaseControl.GetUspBsItemSelect(value);
                    if (lstBsItem.Count != 0)
                    {
                        SelectBsItemInfo = lstBsItem[0];
                        // For example, with IsCode true the box shows the item's Code instead of
                        // its Name.
                        if (IsCode)
                            txtBsItem.Text = SelectBsItemInfo.Code.ToString();
                        else
                            txtBsItem.Text = SelectBsItemInfo.Name.ToString();
                    }
                    else
                    {
                        // An ID with no record still stays in _ItemID, while the text and
                        // SelectBsItemInfo are cleared.
                        SelectBsItemInfo = null; 
                        txtBsItem.Text = string.Empty; 
                    } 
                } 
            }
        }

        //项目信息
        private uspBsItemSelectQry _selectBsItemInfo;

        /// <summary>
        /// 选中的项目信息
        /// </summary>
        public uspBsItemSelectQry SelectBsItemInfo
        {
            get { return _selectBsItemInfo; }
            set
            {
                _selectBsItemInfo = value;
            }
        }

        /// <summary>
        /// 判断请输入项目是进行回车还是选择
        /// </summary>
        private bool _isEnter = false;
        /// <summary>
        /// 判断请输入项目是进行回车还是选择
        /// </summary>
        public bool IsEnter
        {
            // Set back to false whenever a row is taken from the list, either by Enter with a
            // single match or through GetValue.
            get { return _isEnter; }
            set { _isEnter = value; }
        }

        /// <summary>
        /// 是否加载在线系统项目
        /// </summary>
        private bool _isFiltOnlyForSys = false;

        /// <summary>
        /// 是否加载在线系统项目
        /// </summary>
        public bool IsFiltOnlyForSys
        {
            get { return _isFiltOnlyForSys; }
            set { _isFiltOnlyForSys = value; }
        }

        public BsTextBoxContorl()
        {
            // InitializeComponent must run before txtBsItem is used on the next line.
            InitializeComponent();
            txtBsItem.UndoLimit = 0; //屏蔽CTRL+Z撤销功能；
        }

        /// <summary>
        /// 委托事件 GetRpItemBItemID 获取诊疗项目　BItemID
        /// </summary>
        public GetXdRpItemEvent getXdRpItemEventHandle;

        /// <summary>
        /// 控件加载方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer, so no cache read or background task runs at design time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                if (LsInOut == 2)
                {
                    GridBsItem.Columns[5].Visibility = Visibility.Hidden;
                    GridBsItem.Columns[6].Visibility = Visibility.Visible;
                }
                else
                {
                    GridBsItem.Columns[5].Visibility = Visibility.Hidden;
                    GridBsItem.Columns[6].Visibility = Visibility.Visible;
                }

                // The load finishes later on a worker thread, so LstBsItemMini still holds its
                // earlier list when the next lines run.
                AsyncTaskLoadRpTypeData();

                CollectionViewSource lstBsItemMiniViewSource = (CollectionViewSource)this.Resources["LstBsItemMiniViewSource"];
                lstBsItemMiniViewSource.Source = LstBsItemMini; 
            }
        }

        /// <summary>
        /// 文本框按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //向下按键
            if (e.Key == Key.Down)
            {
                // Down moves the grid selection one row and stops at the last row. With no
                // selection (index -1) it goes to row 0.
                if (_lstBsItemMini != null)
                {
                    if (GridBsItem.SelectedIndex < GridBsItem.Items.Count - 1)
                    {
                        GridBsItem.SelectedIndex = GridBsItem.SelectedIndex + 1;
                    }
                }
            }
            // 向上
            if (e.Key == Key.Up)
            {
                // Up stops at row 0, and with no selection nothing changes.
                if (GridBsItem.SelectedIndex > 0)
                {
                    GridBsItem.SelectedIndex = GridBsItem.SelectedIndex - 1;
                }
            }
            // 向上翻页
            if (e.Key == Key.Prior)
            {
                // Page Up moves 11 rows only when the target row would be 0 or above. For
                // example, row 15 goes to 4, row 11 to 0, and row 10 stays where it is.
                if (GridBsItem.SelectedIndex-11 >= 0)
                {
                    GridBsItem.SelectedIndex = GridBsItem.SelectedIndex - 11;
                } 
            }
            // 向下翻页
            if (e.Key == Key.Next)
            {
                if (_lstBsItemMini != null)
                {
                    // Page Down moves 11 rows only when the target row is still shown. For
                    // example, with 30 rows, row 3 goes to 14 and row 18 to 29, but row 20 stays
                    // where it is because 31 is past 29.
                    if (GridBsItem.SelectedIndex + 11 <= GridBsItem.Items.Count - 1)
                    {
                        GridBsItem.SelectedIndex = GridBsItem.SelectedIndex + 11;
                    }
                }
            }
        }

        private void txtBsItem_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+D opens the FrmSetInputLanguage dialog by calling the mouse handler with null
            // arguments, which it never reads. Marking the key handled stops any further handling
            // of it.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (e.Key == Key.D))
            {
                ListBoxItem_MouseLeftButtonUp(null, null);
                e.Handled = true;
            }
            //回车时执行
            if (e.Key == Key.Return)
            {
                // Quick pick runs only when the global IsUserInputList setting is 0 and the popup
                // is closed. Otherwise Enter takes the row already selected in the grid.
                if (Global.IsUserInputList.Trim() == "0"&&!expPopup.IsOpen)
                {
                    // Matching works exactly as in the TextChanged handler: one list for each
                    // search field enabled in UserProfiles.
                    var input = txtBsItem.Text.Trim();
                    var lstWB = new List<uspBsItemMiniQry>();
                    var lstPY = new List<uspBsItemMiniQry>();
                    var lstCode = new List<uspBsItemMiniQry>();
                    var lstZH = new List<uspBsItemMiniQry>();
                    if (UserProfiles.IsUserInputWB)
                        lstWB = LstBsItemMini.Where(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList();
                    if (UserProfiles.IsUserInputPY)
                        lstPY = LstBsItemMini.Where(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList();
                    if (UserProfiles.IsUserInputCode)
                        lstCode = LstBsItemMini.Where(t => t.Code.ToUpper().Contains(input.ToUpper())).ToList();
                    if (UserProfiles.IsUserInputName)
                        lstZH = LstBsItemMini.Where(t => t.Name.Contains(input)).ToList();
                    // Union drops entries already present, so an item found both by pinyin and by
                    // code appears once, at the place of its first match.
                    var lstBsItem = (lstWB.Union(lstPY).Union(lstCode).Union(lstZH)).Distinct().ToList();
                    // Exactly one match is taken at once as row 0 of the new ItemsSource. Zero or
                    // several matches open the popup instead, so input with no match just shows an
                    // empty list.
                    if (lstBsItem.Count() == 1)
                    {
                        // ReturnValue reads its row from ItemsSource, so the source must be set
                        // before that call.
                        GridBsItem.ItemsSource = lstBsItem;
                        IsEnter = false;
                        ReturnValue(sender, e, 0);
                        // Closed after ReturnValue, because writing the name runs TextChanged,
                        // which reopens the popup.
                        expPopup.IsOpen = false;
                        return;
                    }
                    else
                    {
                        GridBsItem.ItemsSource = lstBsItem;
                        expPopup.IsOpen = true; 
                    } 
                }
                else
                {
                    // GetValue does nothing when no row is selected or LstBsItemMini is empty, but
                    // the popup still closes.
                    GetValue(GridBsItem, e);
                    expPopup.IsOpen = false;
                }
                
            } 
        }

        /// <summary>
        /// GridBsItem控件双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_MouseDoubleClick(object sender, EventArgs e)
        {
            // A double-click takes the selected row the same way as Enter.
            GetValue(sender, e);
            expPopup.IsOpen = false;
        }

        private void GridBsItem_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            int index = GridBsItem.SelectedIndex;
            // Keeps the selected row visible while the arrow and page keys move it from the text
            // box.
            if(index >= 0 && index <= GridBsItem.Items.Count)
                GridBsItem.ScrollIntoView(GridBsItem.Items[index]);

        }

        /// <summary>
        /// When false, the next non-blank TextChanged fills the grid without opening the popup and
        /// then sets the flag back to true, so one suppression covers exactly one text write.
        /// </summary>
        private bool _popupCanOpen = true;

        private void txtBsItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank or whitespace-only text clears the selection. EmptyEvent is raised afterwards,
            // so its handlers already see ItemID as 0.
            if (txtBsItem.Text.Trim() == "")
            {
                ItemID = 0;
                if (EmptyEvent != null)
                {
                    EmptyEvent(sender, e);
                }
                e.Handled = true;
            }
            else
            {
                // True only while ReturnValue is setting ItemID. It marks the event handled but
                // does not skip the filtering below.
                if (IsChangeText)
                {
                    e.Handled = true;
                } 
                var input = txtBsItem.Text.Trim();

                if (input.Length > 0)
                {
                    var lstWB = new List<uspBsItemMiniQry>();
                    var lstPY = new List<uspBsItemMiniQry>();
                    var lstCode = new List<uspBsItemMiniQry>();
                    var lstZH = new List<uspBsItemMiniQry>();
                    // Matching is a substring test. WbCode, PyCode and Code ignore case through
                    // ToUpper, while Name is compared exactly as typed. A field whose UserProfiles
                    // flag is off adds nothing, so for example input ab matches codes AB12 and XAB
                    // but not A-B. With every flag off, the result is empty.
                    if (UserProfiles.IsUserInputWB)
                        lstWB = LstBsItemMini.Where(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList();
                    if (UserProfiles.IsUserInputPY)
                        lstPY = LstBsItemMini.Where(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList();
                    if (UserProfiles.IsUserInputCode)
                        lstCode = LstBsItemMini.Where(t => t.Code.ToUpper().Contains(input.ToUpper())).ToList();
                    if (UserProfiles.IsUserInputName)
                        lstZH = LstBsItemMini.Where(t => t.Name.Contains(input)).ToList();
                    // Matches come grouped by field: five-stroke codes first, then pinyin, code
                    // and name. Each group keeps the order of LstBsItemMini.
                    var lstBsItem = (lstWB.Union(lstPY).Union(lstCode).Union(lstZH)).Distinct().ToList();

                    GridBsItem.ItemsSource = lstBsItem;
                    // The popup opens only for typed or picked text, not for text pushed in
                    // through TextContent.
                    if (_popupCanOpen)
                    {
                        expPopup.IsOpen = true;
                    }
                    else
                    {
                        _popupCanOpen = true;
                    }
                }
                // Puts the caret after the last character with nothing selected, so typing
                // continues at the end even after the text was replaced from code.
                txtBsItem.SelectionStart = txtBsItem.Text.Length;
                txtBsItem.SelectionLength = 0;
            }
        }

        /// <summary>
        /// 文本清空事件
        /// </summary>
        public event EventHandler EmptyEvent;  //定于空事件 

        /// <summary>
        /// ListBoxItem控件鼠标左键抬起事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shown modally, so this handler returns only after that window closes.
            FrmSetInputLanguage frmIl = new FrmSetInputLanguage();
            frmIl.ShowDialog();
        }

        /// <summary>
        /// 加载诊疗项目数据
        /// </summary>
        private void AsyncTaskLoadRpTypeData()
        {
            // Called on the UI thread before the task starts, so the helper used below can post
            // the result back to that thread.
            DispatcherHelper.Initialize();  //初始化UI线程  
            // The task is created and started here, and nothing waits for it. Callers cannot tell
            // from this method when the new list is in place.
            Task _rtTask = new Task(delegate()
            {
                try
                {
                    // Reads all cached BsItem and BsUnit rows. Items flagged IsOnlyForSys are
                    // dropped before either query runs.
                    List<BsItem> lsitem = UtilsLocCache.GetCacheAll<BsItem>("BsItem", true);
                    lsitem = lsitem.Where(t => !t.IsOnlyForSys).ToList();
                    List<BsUnit> LstBsUnitDiag = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true);
                    List<uspBsItemMiniQry> uspBsItemMiniQryList;

                    // The two queries differ only in the IsActive filter. Both left-join each item
                    // to its unit by UnitDiagId, and an item with no matching unit gets an empty
                    // UnitDiagName.
                    if (IsFiltIsActive)
                        uspBsItemMiniQryList = (from item in lsitem.Where(item => item.IsActive)
                                                join unitDiagEmpty in LstBsUnitDiag on item.UnitDiagId equals unitDiagEmpty.ID
                                                  into unitDiag
                                                from unitDiagEmpties in unitDiag.DefaultIfEmpty()
                                                select new uspBsItemMiniQry
                                                {
                                                    ID = item.ID,
                                                    Code = item.Code,
                                                    WbCode = item.WbCode,
                                                    PyCode = item.PyCode,
                                                    StrokeCode = item.StrokeCode,
                                                    IsActive = item.IsActive,
                                                    OtherCode = item.OtherCode,
                                                    LongDesc = item.LongDesc,
                                                    EngDesc = item.EngDesc,
                                                    Spec = item.Spec,
                                                    Name = item.Name,
                                                    OrderBy = item.OrderBy,
                                                    LsGfType = item.LsGfType,
                                                    IsRpForbid = item.IsRpForbid,
                                                    LsRpType = item.LsRpType,
                                                    PriceDiag = item.PriceDiag,
                                                    UnitDiagName = unitDiagEmpties != null ? unitDiagEmpties.Name : "",
                                                    Memo = item.Memo,
                                                }).ToList();
                    else
                        uspBsItemMiniQryList = (from item in lsitem
                                                join unitDiagEmpty in LstBsUnitDiag on item.UnitDiagId equals unitDiagEmpty.ID
                                                  into unitDiag
                                                from unitDiagEmpties in unitDiag.DefaultIfEmpty()
                                                select new uspBsItemMiniQry
                                                {
                                                    ID = item.ID,
                                                    Code = item.Code,
                                                    WbCode = item.WbCode,
                                                    PyCode = item.PyCode,
                                                    StrokeCode = item.StrokeCode,
                                                    IsActive = item.IsActive,
                                                    OtherCode = item.OtherCode,
                                                    LongDesc = item.LongDesc,
                                                    EngDesc = item.EngDesc,
                                                    Spec = item.Spec,
                                                    Name = item.Name,
                                                    OrderBy = item.OrderBy,
                                                    LsGfType = item.LsGfType,
                                                    IsRpForbid = item.IsRpForbid,
                                                    LsRpType = item.LsRpType,
                                                    PriceDiag = item.PriceDiag,
                                                    UnitDiagName = unitDiagEmpties != null ? unitDiagEmpties.Name : "",
                                                    Memo = item.Memo,
                                                }).ToList();

                    // The new list replaces LstBsItemMini on the UI thread, so the text handlers,
                    // which run there, never see a list still being built.
                    Action<List<uspBsItemMiniQry>> ac = delegate(List<uspBsItemMiniQry> uspBsItemMiniQryList1)
                    {
                        LstBsItemMini = uspBsItemMiniQryList1;
                    };
                    DispatcherHelper.CheckBeginInvokeOnUI(ac, uspBsItemMiniQryList);
                }
                catch (Exception ex)
                {
                    // Errors from the cache reads or the queries are shown through FrmShowError,
                    // and LstBsItemMini keeps its previous list.
                    FrmShowError.Show(ex);
                }
            });
            _rtTask.Start();
        }

        /// <summary>
        /// GridBsItem控件获得值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetValue(object sender, EventArgs e)
        {
            // Checks that the full list is not empty and that a row is selected, then passes the
            // row index on to ReturnValue.
            if (_lstBsItemMini == null || _lstBsItemMini.Count < 1) return;
            if (GridBsItem.SelectedIndex < 0) return;
            IsEnter = false;
            ReturnValue(sender, e, GridBsItem.SelectedIndex);
        }

        // 返回Text、选中项目编码
        private void ReturnValue(object sender, EventArgs e, int row)
        {
            if (row < 0) return;
            // Rows come from the grid's current ItemsSource, which is the filtered list, so row
            // indexes that list and not LstBsItemMini.
            var list = (List<uspBsItemMiniQry>)GridBsItem.ItemsSource;
            if (list == null) return;
            uspBsItemMiniQry info = list[row];
            // The name is written first, and the ItemID setter then rewrites it with Code or Name
            // according to IsCode. Both writes run TextChanged.
            txtBsItem.Text = info.Name;
            // Brackets the ItemID write so TextChanged can tell these writes apart from typing.
            IsChangeText = true;
            ItemID = info.ID; //存放选中项目
            IsChangeText = false;
            // Raised after ItemID is set, so handlers can read ItemID and SelectBsItemInfo for the
            // chosen item.
            if (KeyDownUpEvent != null)
            {
                KeyDownUpEvent(sender, e);
            }
            txtBsItem.SelectionStart = txtBsItem.Text.Length;
            txtBsItem.SelectionLength = 0;
        }

        /// <summary>
        /// GridBsItem预览按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //回车时执行
            if (e.Key == Key.Return)
            {
                // Enter inside the grid takes the selected row. Marking it handled keeps the key
                // from also reaching the bubbling KeyDown handlers.
                GetValue(sender, e);
                expPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// GridBsItem离开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_MouseLeave(object sender, MouseEventArgs e)
        {
            // Moving the mouse out of the grid closes the popup without taking a row.
            expPopup.IsOpen = false;
        }

        /// <summary>
        /// Set only inside ReturnValue, around the ItemID assignment.
        /// </summary>
        private bool IsChangeText = false;
    }
}
