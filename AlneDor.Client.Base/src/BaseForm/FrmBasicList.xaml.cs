/*
 * Shows the records of one model in a DataGrid, filtered by a where clause and its arguments, and
 * lets the user add or edit rows and then save them through FrmBasicListViewModel. The constructor
 * stores the model name, filter and title, and Init creates the view model and hooks the grid's
 * Loaded event. The table is built only when the grid loads, so those fields must be set before
 * Init runs. After loading, some columns are removed, the code search box is shown if a Code
 * column exists, and add mode is switched on. The row and col fields hold the current cell from
 * each selection change, so the modify button can put that cell into edit mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base.BaseForm.ViewModel;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model;
using AlneDor.Config.Common;
using AlneDor.Toolkit;
namespace AlneDor.Client.Base.BaseForm
{
    public partial class FrmBasicList : Window
    {
        /// <summary>
        /// Created in Init and used by every handler below, so Init must run before any event can
        /// fire.
        /// </summary>
        private FrmBasicListViewModel vm;
        /// <summary>
        /// With this constructor, the model name and where clause stay empty and the arguments stay
        /// null, and they are passed to MakeAndFillTable unchanged.
        /// </summary>
        public FrmBasicList()
        {
            InitializeComponent();
            Init();
        }
        private string _modelName = string.Empty;
        private string _where = string.Empty;
        private object[] _whereArgs = null;

        public FrmBasicList(string modelName, string @where, object[] whereArgs, string windowTitle)
        {
            InitializeComponent();
            this._modelName = modelName;
            this._where = @where;
            this._whereArgs = whereArgs;
            // Init must come before vm.Title is set, because vm is null until Init creates it.
            Init();
            //根据科室时传入标题
            vm.Title = windowTitle;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            vm = new FrmBasicListViewModel();
            this.DataContext = vm;
            this.Unloaded += new RoutedEventHandler(FrmBasicList_Unloaded);
            // Filling waits for the grid's Loaded event, and the column loop there reads whatever
            // columns exist after MakeAndFillTable has run.
            DG_Table.Loaded += new RoutedEventHandler(DG_Table_Loaded);
        }



        private void FrmBasicList_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void DG_Table_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid itself is passed in so the view model can build the table into it, using
            // the model name and filter stored by the constructor.
            vm.MakeAndFillTable(this._modelName, this._where, this._whereArgs, sender as DataGrid);
            #region 对特殊表进行处理


            // Columns are matched by SortMemberPath. Removing the column at index i shifts the
            // later ones left, so i-- makes the next pass look at the same index again. For
            // example, with [A, LocationId, UsageId], LocationId is removed at i=1, i goes back to
            // 0 and then 1, and UsageId, now at index 1, is checked and removed. Without the step
            // back it would be skipped.
            for (int i = 0; i < DG_Table.Columns.Count; i++)
            {
                String str = DG_Table.Columns[i].SortMemberPath.ToString();
                // The code search box is only ever made visible here and is never hidden again, so
                // it appears only when a Code column exists.
                if (str == "Code")//如果列头有显示Code
                    tbkCode.Visibility = Visibility.Visible;//就把显示 代码 搜索框显示出来

                if (str == "LsOpenType" || str == "LocationId" || str == "TypeName" || str == "UsageId" || str == "ICDID")
                {
                    DG_Table.Columns.Remove(DG_Table.Columns[i]);
                    i--;
                }
            }
            //牙位病例编辑要求隐藏种类选择
            if (_modelName == "ToothCaseHistoryType")
            {
                // For this model the search is turned off and the ckBox check box is collapsed.
                this.vm.SearchIsActive = false;
                this.ckBox.Visibility = Visibility.Collapsed;
            }

            // The Checked handler is called directly to start in add mode. Its sender and
            // arguments are not used, so passing nulls is harmless.
            addnew_tbt1_Checked(null, null);

            #endregion
        }

        #region 属性

        /// <summary>
        /// 下拉列表
        /// </summary>
        private BsComBoboxControl _bsComboBox;
        public BsComBoboxControl BsComboBox
        {
            get { return _bsComboBox; }
            set { _bsComboBox = value; }
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The row being edited is committed first, so its change is marked and saved.
            DG_Table.CommitEdit(DataGridEditingUnit.Row, true);
            vm.SaveClickCommand.Execute(null);
        }

        /// <summary>
        /// 移动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderMain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 添加新项t
        /// </summary>
        private void addnew_tbt1_Checked(object sender, RoutedEventArgs e)
        {
            // Adding is switched on before the empty check, so an empty grid still gets its
            // new-row line.
            this.DG_Table.CanUserAddRows = true;

            if (DG_Table.Items.Count == 0)
                return;

            // Scrolling the last item into view first lets the container generator create its row.
            // ContainerFromIndex returns null for rows that have not been generated, hence the
            // null check.
            DG_Table.ScrollIntoView(DG_Table.Items.GetItemAt(DG_Table.Items.Count - 1));
            DataGridRow dgrLast = (DataGridRow)DG_Table.ItemContainerGenerator.
                        ContainerFromIndex(DG_Table.Items.Count - 1);

            if (dgrLast != null)
            {
                dgrLast.IsEnabled = true;
            }
        }
        private void addnew_tbt1_Unchecked(object sender, RoutedEventArgs e)
        {
            if (DG_Table.Items.Count == 0)
                return;
            DataGrid dg = DG_Table;
            // A pending row that does not commit keeps adding on, so it can be corrected; otherwise
            // adding is turned off.
            if (!dg.CommitEdit(DataGridEditingUnit.Row, true))
                return;
            // Adding is switched off only after the pending row commits. Every row that has a
            // generated container is then enabled, and rows without one come back null and are
            // skipped.
            DG_Table.CanUserAddRows = false;
            for (int i = 0; i < DG_Table.Items.Count; i++)
            {
                DataGridRow dgrLast = (DataGridRow)DG_Table.ItemContainerGenerator.ContainerFromIndex(i);
                if (dgrLast != null)
                    dgrLast.IsEnabled = true;
            }
        }
        private void modify_tbt1_Checked(object sender, RoutedEventArgs e)
        {
            // Edit mode only switches off adding. Unlike the Unchecked handler, it does not commit
            // a pending row first.
            this.DG_Table.CanUserAddRows = false;
        }

        private void tbxCode_LostFocus(object sender, RoutedEventArgs e)
        {
            tbxCode.Text = tbxCode.Text.Trim();
        }
        private void tbxName_LostFocus(object sender, RoutedEventArgs e)
        {
            tbxName.Text = tbxName.Text.Trim();
        }

        #region 修改单元格
        /// <summary>
        /// The current cell's item and column indices, set in DG_Table_SelectedCellsChanged and
        /// read by btnModify_Click. IndexOf gives -1 when there is no current item or column.
        /// </summary>
        int row, col;
        /// <summary>
        /// 修改单元格
        /// </summary>
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            // Uses the indices from the last selection change, and GetCell's result is
            // null-checked before the cell is focused and put into edit mode.
            DataGridCell cell = DataGridHelper.GetCell(DG_Table, row, col);

            if (cell != null)
            {
                cell.Focus();
                cell.IsEditing = true;
            }
        }

        #endregion

        /// <summary>
        /// 选中改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DG_Table_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            row = DG_Table.Items.IndexOf(DG_Table.CurrentItem);
            col = DG_Table.Columns.IndexOf(DG_Table.CurrentColumn);
            //当选择的列为抬头为”可用“的复选框列时，开始编辑
            if (DG_Table.CurrentColumn != null)
                if (DG_Table.CurrentColumn.Header.ToString() == "可用")
                {
                    this.DG_Table.BeginEdit();
                }
            //这是为了，在基础表里点击了搜索，然后再点击章--》页--》单，关闭子界面不是取消的bug
            this.vm.CanClose = false;

        }

        private void DG_Table_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            TextBox txtBox = e.EditingElement as TextBox;
            var data = this.DG_Table.ItemsSource;
            // Applies only to the 比例 column when the grid shows a List<BsScaleDiscount>. The text
            // is parsed as an integer and kept only when it is below 100. For example, " 05"
            // becomes "5", "-5" stays "-5", and "120" or "abc" become "0".
            if (e.Column.Header.ToString().Trim() == "比例".Trim() && data is List<BsScaleDiscount>)
            {
                int i;
                if (int.TryParse(txtBox.Text, out i))
                    if (i < 100)
                        txtBox.Text = i.ToString();
                    else
                    {
                        txtBox.Text = "0";
                    }
                else
                {
                    txtBox.Text = "0";
                }
            }

        }
    }
}
