/*
 * Provides a text box with a drop-down grid for picking one item record. A background task builds
 * the item list for the user's location from the local cache. Each edit of the text filters that
 * list by WbCode, PyCode, Code or Name, following the user's input settings, and the matches fill
 * the grid inside expPopup. Up, Down, PageUp and PageDown move the grid selection while focus
 * stays in the text box; Enter, a double click or a single match returns a row. Returning a row
 * sets ItemID, whose setter looks the record up through the service, rewrites the text and then
 * raises KeyDownUpEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.MvvmFrame.Auxiliary;
using System.Threading.Tasks;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// BsItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class BsItemControl : UserControl
    {
        #region 事件定义

        /// <summary>
        /// 展开键盘按住键弹起事件
        /// </summary>
        public event EventHandler KeyDownUpEvent;
        /// <summary>
        /// 选择执行项目时获取项目类型
        /// </summary>
        public GetXdRpItemEvent getXdRpItemEventHandle;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public BsItemControl()
        {
            // The named parts txtBsItem, GridBsItem and expPopup only exist after
            // InitializeComponent, so it must run before they are touched.
            InitializeComponent();
            // 设置文本框的焦点
            this.txtBsItem.Focus();
            // 关闭文本框的撤销功能
            this.txtBsItem.UndoLimit = 0;
        }

        #endregion

        #region 其它方法

        /// <summary>
        /// Registered with only a change callback, so a new value is pushed into the text box.
        /// Nothing here writes the typed text back into TextContent.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(BsItemControl),
                new FrameworkPropertyMetadata(TextContentChanged) { });

        /// <summary>
        /// Static callback required by the dependency property system; it forwards to the instance
        /// overload on the owning control.
        /// </summary>
        public static void TextContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BsItemControl).TextContentChanged(e.OldValue, e.NewValue);
        }

        private void TextContentChanged(object oldValue, object newValue)
        {
            // Compared as strings, so setting the same text again does not reassign Text and does
            // not trigger another filter pass.
            if (oldValue as string != newValue as string)
            {
                _popupCanOpen = false;
                // Assigning Text raises txtBsItem_TextChanged. Clearing _popupCanOpen first keeps
                // a value set from outside from opening the drop-down. The flag is restored once
                // that assignment returns.
                this.txtBsItem.Text = newValue as string;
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
        /// 设置文本框获得焦点
        /// </summary>
        public void TextFocus()
        {
            this.txtBsItem.Focus();
            // Selecting all lets the next keystroke replace the whole current entry.
            this.txtBsItem.SelectAll();
        }

        /// <summary>
        /// 文本框值发生变化之后令 ItemID 为0
        /// </summary>
        public void TextChanged()
        {
            // Only a blank or whitespace-only text resets the selection; any other text leaves
            // ItemID and SelectBsItemInfo as they were.
            if (this.txtBsItem.Text.Trim() == "")
            {
                this.ItemID = 0;
            }
        }

        /// <summary>
        /// 删除选中的值
        /// </summary>
        public void DeleteSelectItem()
        {
            // Setting ItemID to 0 also empties the text box and clears SelectBsItemInfo, through
            // the ItemID setter.
            this.ItemID = 0;
        }

        /// <summary>
        /// 文本框属性
        /// </summary>
        public TextBox TxtBsItem
        {
            get { return txtBsItem; }
        }

        /// <summary>
        /// 药品或诊疗表数据源
        /// </summary>
        public List<uspBsItemMiniQry> LstBsItemMini
        {
            // This is the list every filter pass searches. AsyncTaskLoadRpTypeData replaces it
            // with a new list object once loading finishes; until then it is the empty list
            // created below.
            get { return _lstBsItemMini; }
            set { _lstBsItemMini = value; }
        }
        private List<uspBsItemMiniQry> _lstBsItemMini = new List<uspBsItemMiniQry>();
        /// <summary>
        /// 输入项属性
        /// </summary>
        public int LsInOut
        {
            get { return _lsInOut; }
            set { _lsInOut = value; }
        }

        /// <summary>
        /// 收费项类型属性
        /// </summary>
        public string LsRpType
        {
            get { return _lsRpType; }
            set { _lsRpType = value; }
        }

        /// <summary>
        /// 是否显示编码
        /// </summary>
        public bool IsCode
        {
            get { return isCode; }
            set { isCode = value; }
        }

        /// <summary>
        /// 是否根据启用标识过滤
        /// </summary>
        public bool IsFiltIsActive
        {
            get { return _isFiltIsActive; }
            set { _isFiltIsActive = value; }
        }

        /// <summary>
        /// 刷新药品 诊疗控件中数据
        /// 供外部调用  重新加载药品或诊疗数据到内存
        /// </summary>
        public void Refresh()
        {
            // Starts a new background load and returns at once; LstBsItemMini changes later, on
            // the UI thread.
            AsyncTaskLoadRpTypeData();
        }
        #endregion

        #region 设置值属性方法
        /// <summary>
        /// 项目ＩＤ属性 设置值 Text的值 或者 获取值
        /// </summary>
        /// 
        public int ItemID
        {
            get { return _ItemID; }
            // Each assignment rewrites the text box, which raises txtBsItem_TextChanged and
            // filters the grid again.
            set
            {
                _ItemID = value;
                // Zero means no item: the text and the cached record are both cleared.
                if (value == 0)
                {
                    this.txtBsItem.Text = string.Empty;
                    this.SelectBsItemInfo = null;
                }
                else
                {
                    // 根据id查询项目表中的数据
                    List<uspBsItemSelectQry> lstUspBsItemSelectQry = AlneDor.Config.Service.BaseControl.GetUspBsItemSelect(value);
                    // An ID the service does not return leaves no record and an empty text, the
                    // same as assigning 0, although _ItemID keeps the value that was assigned.
                    if (lstUspBsItemSelectQry.Count != 0)
                    {
                        this.SelectBsItemInfo = lstUspBsItemSelectQry[0];
                        // IsCode picks what is shown: with IsCode false an item named "Aspirin"
                        // shows "Aspirin", with IsCode true it shows its Code.
                        if (IsCode)
                            this.txtBsItem.Text = SelectBsItemInfo.Code.ToString(); // 显示值设置编码
                        else
                            this.txtBsItem.Text = SelectBsItemInfo.Name.ToString(); // 显示值设置名称
                    }
                    else
                    {
                        this.SelectBsItemInfo = null;
                        this.txtBsItem.Text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// 项目实际属性 设置值是项目的实际数据 或者获取值
        /// </summary>
        public uspBsItemSelectQry SelectBsItemInfo
        {
            // Filled only by the ItemID setter from the service query, never from the grid row
            // itself.
            get { return _selectBsItemInfo; }
            set { _selectBsItemInfo = value; }
        }

        /// <summary>
        /// Set true when typed text matches nothing and false whenever a row is returned, so it
        /// records whether the current text is free input or a chosen item.
        /// </summary>
        public bool IsEnter
        {
            get { return _isEnter; }
            set
            {
                _isEnter = value;
            }
        }

        public bool IsFiltOnlyForSys
        {
            get { return _isFiltOnlyForSys; }
            set { _isFiltOnlyForSys = value; }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 加载完成 设置控件中数据源的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer, so design surfaces never read the cache or start a load.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                if (LsInOut == 2)
                {
                    // Either value of LsInOut hides column 5 and shows column 6.
                    GridBsItem.Columns[5].Visibility = Visibility.Hidden; // 这些值根据 datagrid中设置的columns顺序有关
                    GridBsItem.Columns[6].Visibility = Visibility.Visible;
                }
                else
                {
                    GridBsItem.Columns[5].Visibility = Visibility.Hidden;
                    GridBsItem.Columns[6].Visibility = Visibility.Visible;
                }
                // The load runs in the background, so the list bound on the next lines is the one
                // held now, not the one the load produces.
                AsyncTaskLoadRpTypeData();

                CollectionViewSource LstBsItemMiniViewSource = (CollectionViewSource)(this.Resources["LstBsItemMiniViewSource"]);
                LstBsItemMiniViewSource.Source = this.LstBsItemMini; // 数据源
            }
        }

        private int _ItemID;
        private uspBsItemSelectQry _selectBsItemInfo;

        /// <summary>
        /// 文本框的改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Key navigation runs on KeyUp in the text box, so the grid selection moves while the
            // caret stays in the text box.
            if ((e.Key == Key.Down))
            {
                // Moves down one row only while the index is below the last row shown in the
                // grid.
                if (this._lstBsItemMini != null && GridBsItem.SelectedIndex < GridBsItem.Items.Count - 1)
                {
                    GridBsItem.SelectedIndex += 1;
                }
            }
            if ((e.Key == Key.Up))
            {
                // Index 0 is the top row, and -1 (no selection) is also left alone.
                if (GridBsItem.SelectedIndex > 0)
                {
                    GridBsItem.SelectedIndex -= 1;
                }
            }
            if ((e.Key == Key.PageUp))
            {
                // Jumps 11 rows only while the result stays at 0 or above. For example, 15 goes
                // to 4 and 11 goes to 0, but 10 stays.
                if (GridBsItem.SelectedIndex - 11 >= 0)
                {
                    GridBsItem.SelectedIndex -= 11;
                }
            }
            if ((e.Key == Key.PageDown))
            {
                // Jumps 11 rows only while the result stays within the rows shown. With 30 rows,
                // 18 goes to 29, but 19 stays.
                if ((this._lstBsItemMini != null) && (GridBsItem.SelectedIndex + 11 <= GridBsItem.Items.Count - 1))
                {
                    GridBsItem.SelectedIndex += 11;
                }
            }
        }
        /// <summary>
        /// 弹出调整输入法框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+D opens the input language dialog by calling the mouse handler directly; that
            // handler ignores its arguments, so nulls are passed. Handled keeps the D from being
            // typed.
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) && (e.Key == Key.D))
            {
                ListBoxItem_MouseLeftButtonUp(null, null);
                e.Handled = true;
            }
            if ((e.Key == Key.Enter))
            {
                // With IsUserInputList "0" and the popup closed, Enter runs the search again;
                // otherwise Enter takes the row currently selected in the grid.
                if (AlneDor.Config.Global.IsUserInputList.Trim() == "0" && !expPopup.IsOpen)//智能输入主动弹出下拉框选择(默认)
                {
                    #region 输入值
                    string input = this.txtBsItem.Text.Trim();
                    List<uspBsItemMiniQry> wbMatches = new List<uspBsItemMiniQry>();
                    List<uspBsItemMiniQry> pyMatches = new List<uspBsItemMiniQry>();
                    List<uspBsItemMiniQry> codeMatches = new List<uspBsItemMiniQry>();
                    List<uspBsItemMiniQry> nameMatches = new List<uspBsItemMiniQry>();

                    if (UserProfiles.IsUserInputWB)
                        wbMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList<uspBsItemMiniQry>();
                    if (UserProfiles.IsUserInputPY)
                        pyMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList<uspBsItemMiniQry>();
                    if (UserProfiles.IsUserInputCode)
                        codeMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.Code.ToUpper().Contains(input.ToUpper())).ToList<uspBsItemMiniQry>();
                    if (UserProfiles.IsUserInputName)
                        nameMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.Name.Contains(input)).ToList<uspBsItemMiniQry>();
                    // The Union chain keeps first-seen order and drops an entry already taken, so
                    // an item matched by both WbCode and Name appears once, in its WbCode
                    // position.
                    var count = wbMatches.Union(pyMatches).Union(codeMatches).Union(nameMatches).Distinct().ToList();
                    // Exactly one match is returned at once as row 0 of the new ItemsSource, with
                    // no popup shown.
                    if (count.Count() == 1)//只匹配到一条记录，直接返回值
                    {
                        GridBsItem.ItemsSource = count;
                        IsEnter = false;
                        ReturnValue(sender, e, 0);
                        expPopup.IsOpen = false;
                        return;
                    }
                    else
                        GridBsItem.ItemsSource = count;

                    // Zero or several matches leave the choice to the user in the popup.
                    expPopup.IsOpen = true;
                    #endregion
                }
                else
                {
                    // The popup is closed even when GetValue returns nothing.
                    GetValue(GridBsItem, e);
                    expPopup.IsOpen = false;
                }
            }
        }
        /// <summary>
        /// DataGridCell双击 取值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_MouseDoubleClick(object sender, EventArgs e)
        {

            // The row is taken from the current SelectedItem, not from the cell under the mouse.
            GetValue(sender, e);
            expPopup.IsOpen = false;
        }

        /// <summary>
        /// 选择单元格改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridBsItem_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Keeps the row chosen by the arrow and page keys visible inside the popup.
            int i =GridBsItem.SelectedIndex;
            if (i >= 0 && i <= GridBsItem.Items.Count)
            {
                GridBsItem.ScrollIntoView(GridBsItem.Items[i]);
            }
        }

        /// <summary>
        /// Cleared by TextContentChanged around its text assignment; the text-changed handler then
        /// skips opening the popup once and sets it back.
        /// </summary>
        private bool _popupCanOpen = true;

        /// <summary>
        /// The default of 2 applies until a caller sets LsInOut.
        /// </summary>
        int _lsInOut = 2;
        string _lsRpType = string.Empty;
        /// <summary>
        /// 文本框值发生变化
        /// 1.为了使输入过程中句柄不变，不走selectChange()方法，这个方法中有些方法运行时间较长，会导致输入缓慢。
        /// 2.候选列表没有数据时不呈现，为了实现in-line補完和直接选择同时存在。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBsItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Set while ReturnValue or this handler assign values themselves; the event is marked
            // handled, but the filtering below still runs.
            if (IsChangeText)
            {
                e.Handled = true;
            }
            // 设置模糊查询的值
            string input = this.txtBsItem.Text.Trim();

            // Empty or whitespace-only text skips the search, leaving the grid and popup as they
            // were.
            if (input.Length > 0)
            {
                List<uspBsItemMiniQry> wbMatches = new List<uspBsItemMiniQry>();
                List<uspBsItemMiniQry> pyMatches = new List<uspBsItemMiniQry>();
                List<uspBsItemMiniQry> codeMatches = new List<uspBsItemMiniQry>();
                List<uspBsItemMiniQry> nameMatches = new List<uspBsItemMiniQry>();

                if (UserProfiles.IsUserInputWB)
                    wbMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.WbCode.ToUpper().Contains(input.ToUpper())).ToList<uspBsItemMiniQry>();
                if (UserProfiles.IsUserInputPY)
                    pyMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.PyCode.ToUpper().Contains(input.ToUpper())).ToList<uspBsItemMiniQry>();
                if (UserProfiles.IsUserInputCode)
                    codeMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.Code.ToUpper().Contains(input.ToUpper())).ToList<uspBsItemMiniQry>();
                if (UserProfiles.IsUserInputName)
                    nameMatches = this.LstBsItemMini.Where<uspBsItemMiniQry>(t => t.Name.Contains(input)).ToList<uspBsItemMiniQry>();
                // Built the same way as the Enter search: WbCode, then PyCode, Code and Name
                // matches, each entry once.
                var count = wbMatches.Union(pyMatches).Union(codeMatches).Union(nameMatches).Distinct().ToList();
                // No matches while text was only inserted (nothing removed) closes the popup and
                // marks the text as free input. When text was deleted, an empty list still opens
                // the popup.
                if (count.Count() == 0 && e.Changes.FirstOrDefault().RemovedLength == 0)
                {

                    // The empty list is still assigned, so no earlier matches remain in the grid.
                    GridBsItem.ItemsSource = count;
                    IsChangeText = true;
                    IsEnter = true;
                    IsChangeText = false;
                    expPopup.IsOpen = false;

                    return;
                }
                else
                    GridBsItem.ItemsSource = count;

                if (_popupCanOpen)
                {
                    expPopup.IsOpen = true;
                }
                else
                {
                    _popupCanOpen = true;
                }

            }

            // Moves the caret to the end with nothing selected, so typing continues after the text
            // just entered or assigned.
            this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
            this.txtBsItem.SelectionLength = 0;
        }

        /// <summary>
        /// 弹出设置输入法对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog is modal; focus returns to this control only after it closes.
            FrmSetInputLanguage n = new FrmSetInputLanguage();

            n.ShowDialog();
        }

        /// <summary>
        /// 是否显示代码
        /// </summary>
        private bool isCode = false;

        /// <summary>
        /// True by default, so only items with IsActive set are loaded unless a caller turns this
        /// off before a load.
        /// </summary>
        private bool _isFiltIsActive = true;   // 是否根据启用标识查询项目表中的数据

        /// <summary>
        /// Raised only around programmatic assignments, so txtBsItem_TextChanged can mark those
        /// changes handled.
        /// </summary>
        private bool IsChangeText = false;

        private void AsyncTaskLoadRpTypeData()
        {
            // 把对后台的访问逻辑处理不涉及到UI控件的部分从UI分割出来

            // 1、启动异步
            DispatcherHelper.Initialize();
            // The cache reads, join and projection run on a thread-pool task; only the final
            // assignment returns to the UI thread.
            var task = Task.Factory.StartNew(() =>
             {
                 try
                 {
                     // Both reads come from the local cache by key; the whole BsUnit table is read
                     // so each item can be given its unit name.
                     var lstBsItem = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<BsItem>("BsItem", true);

                     var lstBsUnitAll = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true); // 查询全部的药品单位 以方便和诊疗的结果集整合

                     List<BsUnit> lstBsUnitDiag = lstBsUnitAll; // 把药品单位赋值给诊疗的结果集变量
                     uspBsItemMiniQry uspBsItemMiniQry;
                     List<uspBsItemMiniQry> uspBsItemMiniQryList = new List<uspBsItemMiniQry>();
                     // The two branches differ only in the IsActive filter on items; the join,
                     // location filter and projection are the same.
                     if (!this.IsFiltIsActive)
                     {
                         /// 依据 uspBsItemMini 存储过程定义视图
                         var query = from item in lstBsItem
                                     join unitDiag in lstBsUnitDiag on item.UnitDiagId equals unitDiag.ID into unitDiagEmpty
                             select new { item, unitDiagEmpty };

                         // DefaultIfEmpty turns the group join into a left join, so an item with
                         // no matching unit is kept with a null unit. Only items whose LocationId
                         // equals the user's location pass.
                         var query1 = from a in query from unitDiag in a.unitDiagEmpty.DefaultIfEmpty() where a.item.LocationId == UserProfiles.LocationID select new { a, unitDiag };

                          uspBsItemMiniQryList = query1.Select((a) =>
                         {

                             uspBsItemMiniQry = new uspBsItemMiniQry
                             {
                                 ID = a.a.item.ID,
                                 Code = a.a.item.Code,
                                 WbCode = a.a.item.WbCode,
                                 PyCode = a.a.item.PyCode,
                                 StrokeCode = a.a.item.StrokeCode,
                                 IsActive = a.a.item.IsActive,
                                 OtherCode = a.a.item.OtherCode,
                                 LongDesc = a.a.item.LongDesc,
                                 EngDesc = a.a.item.EngDesc,
                                 Spec = a.a.item.Spec,
                                 Name = a.a.item.Name,
                                 OrderBy = a.a.item.OrderBy,
                                 LsGfType = a.a.item.LsGfType,
                                 IsRpForbid = a.a.item.IsRpForbid,
                                 LsRpType = a.a.item.LsRpType,
                                 PriceDiag = a.a.item.PriceDiag,
                                 UnitDiagName = (a.unitDiag != null) ? a.unitDiag.Name : "",

                                 Memo = a.a.item.Memo
                             };
                             return uspBsItemMiniQry;
                         }).ToList<uspBsItemMiniQry>();
                     }
                     else
                     {
                         /// 依据 uspBsItemMini 存储过程定义视图
                         var query = from item in lstBsItem.Where((BsItem item) => item.IsActive)
                                     join unitDiag in lstBsUnitDiag on item.UnitDiagId equals unitDiag.ID into unitDiagEmpty
                                     select new { item, unitDiagEmpty };

                         var query1 = from a in query from unitDiag in a.unitDiagEmpty.DefaultIfEmpty() where a.item.LocationId == UserProfiles.LocationID select new { a, unitDiag };

                         uspBsItemMiniQryList = query1.Select((a) =>
                         {
                             uspBsItemMiniQry = new uspBsItemMiniQry
                             {
                                 ID = a.a.item.ID,
                                 Code = a.a.item.Code,
                                 WbCode = a.a.item.WbCode,
                                 PyCode = a.a.item.PyCode,
                                 StrokeCode = a.a.item.StrokeCode,
                                 IsActive = a.a.item.IsActive,
                                 OtherCode = a.a.item.OtherCode,
                                 LongDesc = a.a.item.LongDesc,
                                 EngDesc = a.a.item.EngDesc,
                                 Spec = a.a.item.Spec,
                                 Name = a.a.item.Name,
                                 OrderBy = a.a.item.OrderBy,
                                 LsGfType = a.a.item.LsGfType,
                                 IsRpForbid = a.a.item.IsRpForbid,
                                 LsRpType = a.a.item.LsRpType,
                                 PriceDiag = a.a.item.PriceDiag,
                                 UnitDiagName = (a.unitDiag != null) ? a.unitDiag.Name : "",
                                 Memo = a.a.item.Memo
                             };
                             return uspBsItemMiniQry;
                         }).ToList<uspBsItemMiniQry>();
                     }
                     // 以下内容在ui 线程中运行 设置lstBsItemMini 变量的值
                     Action<List<uspBsItemMiniQry>> action = lstResult =>
                     {
                         this.LstBsItemMini = lstResult;
                     };

                     // The list is handed to the UI thread, where it replaces LstBsItemMini as a
                     // new object, not by adding to the old one.
                     DispatcherHelper.CheckBeginInvokeOnUI(action, uspBsItemMiniQryList);
                 }
                 catch (Exception ex)
                 {
                     // Any failure in the cache reads or the query is shown to the user, and
                     // LstBsItemMini keeps its previous list.
                     FrmShowError.Show(ex);
                 }
             });
        }

        /// <summary>
        /// Returns nothing when the loaded list is null or empty or no grid row is selected.
        /// </summary>
        private void GetValue(object sender, EventArgs e)
        {
            if (_lstBsItemMini == null)
                return;
            if (_lstBsItemMini.Count < 1)
                return;
            if (GridBsItem.SelectedIndex < 0)
                return;
            IsEnter = false;
            // The row number is found in the grid's current ItemsSource, which after a search is
            // the list of matches, not LstBsItemMini.
            ReturnValue(sender, e, ((System.Collections.IList)GridBsItem.ItemsSource).IndexOf(GridBsItem.SelectedItem));
        }

        /// <summary>
        /// 赋值
        /// </summary>
        private void ReturnValue(object sender, EventArgs e, int row)
        {
            // A selected item missing from the source gives -1 from IndexOf and is ignored here.
            if (row < 0) return;
            // ItemsSource is expected to be the List built by a search; a null source returns
            // without changing anything.
            List<uspBsItemMiniQry> gridlist = (List<uspBsItemMiniQry>)GridBsItem.ItemsSource;
            if (gridlist == null)
                return;
            uspBsItemMiniQry item = gridlist[row];
            // The name is written first, then ItemID, whose setter looks the record up again and
            // may replace it with the Code when IsCode is set.
            txtBsItem.Text = item.Name;
            // IsChangeText brackets the ItemID assignment, so the text change from the setter is
            // marked handled.
            IsChangeText = true;
            ItemID = item.ID;
            IsChangeText = false;
            if (KeyDownUpEvent != null)
            {
                // Listeners are told only after ItemID and SelectBsItemInfo already hold the new
                // item.
                KeyDownUpEvent(sender, e);
            }
            this.txtBsItem.SelectionStart = this.txtBsItem.Text.Length;
            this.txtBsItem.SelectionLength = 0;
        }

        private bool _isEnter = false;

        private void GridBsItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Preview handling takes Enter before the DataGrid sees it; Handled stops the grid
            // from also acting on the key.
            if ((e.Key == Key.Enter))
            {
                GetValue(sender, e);
                expPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        private bool _isFiltOnlyForSys = false;
        #endregion
    }
}
