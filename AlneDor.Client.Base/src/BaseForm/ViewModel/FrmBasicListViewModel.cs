/*
 * Backs a form that lists the rows of a chosen base data table in a DataGrid and lets the user
 * edit, delete, search and save them. Activating a node in a tree of GblBaseTableItem entries,
 * built recursively from their ParentID links, passes that entry's BaseTable name to
 * MakeAndFillTable. MakeAndFillTable clears the grid and uses reflection to create a
 * TableViewModel<T> for the matching AlneDor.Model type, keeping it in the table field. Save,
 * delete and search then work through that ITable, and save and delete rebuild the grid from the
 * model name, filter and grid remembered by the last MakeAndFillTable call. IsAddNewing,
 * IsModifying and CanChange form a small edit state that their setters keep consistent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Service;
using System.Linq;
using AlneDor.IServices.OuSystem;
using AlneDor.Utilities;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    public class FrmBasicListViewModel : ViewModelBase
    {
        /// <summary>
        /// Grid owned by this view model; the tree double-click, the overloads without a grid
        /// argument and AllListLoaderCallBack use it, while save, delete and search use
        /// currentDataGridTable, which is whichever grid the last MakeAndFillTable call received.
        /// </summary>
        private DataGrid dataGridTable = new DataGrid();
        /// <summary>
        /// Current table wrapper, null until MakeAndFillTableByReflection creates one; Save, Delete
        /// and Search each check it for null first. A failed creation or an unmatched model name
        /// leaves the previous instance in place.
        /// </summary>
        private ITable table;

        TablesFactory tableFactory = new TablesFactory();

        /// <summary>
        /// Arguments of the last MakeAndFillTable call, stored so that a successful save or a
        /// delete can rebuild the same grid with the same model name and filter.
        /// </summary>
        string currentWhere;
        object[] currentWhereArgs;
        DataGrid currentDataGridTable;
        string currentModelName = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmBasicListViewModel()
        {
            Init();
            SubscribeInit();
        }

        #region GblBaseTableItem table
        /// <summary>
        /// Flat list of entries from the last LoadTreeView() call, kept after the tree is built
        /// from it.
        /// </summary>
        List<GblBaseTableItem> lstBaseTableAll;
        /// <summary>
        /// Set to LoadTreeView in Init; TreeLoaderCallBack expects a delegate of this type as its
        /// AsyncState so it can call EndInvoke on it.
        /// </summary>
        Func<List<TreeNodeItem<GblBaseTableItem>>> treeViewLoader;

        /// <summary>
        /// 树型菜单资源
        /// </summary>
        private List<TreeNodeItem<GblBaseTableItem>> _propertyNodeItems;
        public List<TreeNodeItem<GblBaseTableItem>> PropertyNodeItems
        {
            get { return _propertyNodeItems; }
            set { base.SetProperty(ref _propertyNodeItems, value); }
        }

        /// <summary>
        /// Not raised to the view; TreeLoaderCallBack assigns it the same list instance as
        /// PropertyNodeItems.
        /// </summary>
        private List<TreeNodeItem<GblBaseTableItem>> _nodeItemsAll;
        /// <summary>
        /// 树型菜单资源(无类型检索)
        /// </summary>
        private List<TreeNodeItem<GblBaseTableItem>> NodeItemsAll
        {
            get { return _nodeItemsAll; }
            set { _nodeItemsAll = value; }
        }

        /// <summary>
        /// 树型菜单中选中的基础数据表
        /// </summary>
        private GblBaseTableItem _currentTable;

        public GblBaseTableItem CurrentTable
        {
            get { return _currentTable; }
            set { base.SetProperty(ref _currentTable, value); }
        }
        #endregion

        /// <summary>
        /// 表格绑定的基础数据
        /// </summary>
        private List<BaseModel> _lstModel;

        public List<BaseModel> LstModel
        {
            get { return _lstModel; }
            set { base.SetProperty(ref _lstModel, value); }
        }

        /// <summary>
        /// 表格选中基础数据
        /// </summary>
        private BaseModel _currentModel;
        public BaseModel CurrentModel
        {
            get { return _currentModel; }
            set { base.SetProperty(ref _currentModel, value); }
        }

        private string _searchcode = string.Empty;
        /// <summary>
        /// 检索条件（代码）
        /// </summary>
        public string SearchCode
        {
            get { return _searchcode; }
            set { base.SetProperty(ref _searchcode, value); }
        }

        private string _searchName = string.Empty;
        /// <summary>
        /// 检索条件（名称）
        /// </summary>
        public string SearchName
        {
            get { return _searchName; }
            set { base.SetProperty(ref _searchName, value); }
        }

        private bool _searchIsActive = true;
        /// <summary>
        /// 检索条件（是否有效）
        /// </summary>
        public bool SearchIsActive
        {
            get { return _searchIsActive; }
            set { base.SetProperty(ref _searchIsActive, value); }
        }

        /// <summary>
        /// All three edit flags start true and stay so until SetCanNotChange or one of the setters
        /// below changes them.
        /// </summary>
        private bool _isModifying = true;

        /// <summary>
        /// 是否正在修改基础数据
        /// </summary>
        public bool IsModifying
        {
            get { return _isModifying; }
            set
            {
                base.SetProperty(ref _isModifying, value);
                // Setting this true forces IsAddNewing false, whose own setter recomputes
                // CanChange, so the two flags never stay true together and CanChange ends true
                // whenever either is set. Setting it false leaves IsAddNewing as it is, so
                // CanChange then follows IsAddNewing alone.
                if (_isModifying)
                    IsAddNewing = false;
                CanChange = IsAddNewing || IsModifying;
            }
        }

        private bool _isAddNewing = true;
        /// <summary>
        /// 是否正在添加新的基础数据
        /// </summary>
        public bool IsAddNewing
        {
            get { return _isAddNewing; }
            set
            {
                base.SetProperty(ref _isAddNewing, value);
                // Mirror of IsModifying: true clears IsModifying. The nested setter only sets the
                // other flag to false, so the calls stop after one level instead of bouncing back
                // and forth.
                if (_isAddNewing)
                    IsModifying = false;
                CanChange = IsAddNewing || IsModifying;
            }
        }

        private bool _canChange = true;
        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool CanChange
        {
            get { return _canChange; }
            set { base.SetProperty(ref _canChange, value); }
        }

        /// <summary>
        /// 是否可以关闭窗体
        /// </summary>
        public bool CanClose
        {
            get { return _canClose; }
            set { base.SetProperty(ref _canClose, value); }
        }

        /// <summary>
        /// 窗体标题
        /// </summary>
        private string _title;
        public string Title { get { return _title; } set { base.SetProperty(ref _title, value); } }


        /// <summary>
        /// 窗体加载事件
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand DataGridLoadedCommand { get; private set; }
        /// <summary>
        /// 保存事件
        /// </summary>
        public ICommand ButtonSaveModifyCommand { get; private set; }
        /// <summary>
        /// 表格单元格编辑事件
        /// </summary>
        public ICommand CellEditCommand { get; private set; }

        /// <summary>
        /// 左侧树型列表双击选中事件
        /// </summary>
        public ICommand TreeItmeDoubleCheckCommand { get; private set; }

        /// <summary>
        /// 切换大组
        /// </summary>
        public ICommand GroupMainChangedCommand { get; private set; }

        /// <summary>
        /// 保存事件
        /// </summary>
        public ICommand SaveClickCommand { get; private set; }


        /// <summary>
        /// 新增事件
        /// </summary>
        public ICommand NewItemClickCommand { get; private set; }



        /// <summary>
        /// 删除事件
        /// </summary>
        public ICommand DeleteItemClickCommand { get; private set; }


        private void UserControlLoadedExecute(object parameter)
        {
        }

        private void DataGridLoadedExecute(object parameter)
        {
        }

        /// <summary>
        /// 树型菜单中左键双击
        /// </summary>
        /// <param name="parameter"></param>
        private void TreeItmeDoubleCheckExecute(object parameter)
        {
            // Only a TreeNodeItem<GblBaseTableItem> is handled; any other parameter is ignored.
            // The owned grid is rebuilt with no filter, then the search fields are reset to empty
            // code and name with SearchIsActive true.
            if (parameter != null && parameter is TreeNodeItem<AlneDor.Model.GblBaseTableItem>)
            {
                CurrentTable = (parameter as TreeNodeItem<AlneDor.Model.GblBaseTableItem>).ItemInfo;
                MakeAndFillTable(CurrentTable.BaseTable, null, null, dataGridTable);
                SearchCode = "";
                SearchName = "";
                SearchIsActive = true;
            }
        }

        private bool _canClose = true;
        /// <summary>
        /// flagSave is passed by reference into ITable.Save, which can change it; if table is null
        /// no save runs, flagSave stays true and the list windows are still closed in the finally
        /// block.
        /// </summary>
        private void SaveExecute(object parameter)
        {
            bool flagSave = true;  //保存成功与失败的标识;初始化为true，说明方法:SaveExecute运行过程中没有引发异常
            try
            {
                // When CanClose is false a successful save reloads the grid from the stored
                // arguments, clears the edit flags and publishes a success message. Whatever
                // CanClose is, the finally block still closes the list windows while flagSave is
                // true.
                if (table != null && table.Save(ref flagSave))
                {
                    if (!CanClose)
                    {
                        MakeAndFillTable(currentModelName, currentWhere, currentWhereArgs, currentDataGridTable);
                        SetCanNotChange();
                        EventAggregatorInstance.Publish(true, "维护成功");
                    }
                }
            }
            catch (Exception ex)
            {
                // ORA-00001 is Oracle's unique constraint violation, reported as a duplicate-value
                // message. ORA-20002 falls in Oracle's range for application-raised errors; for
                // messages of at least 48 characters, the 28 characters from index 20 are shown,
                // and the length check keeps Substring(20, 28), which needs 48 characters, from
                // throwing.
                if (ex.Message.Contains("ORA-00001"))
                {
                    FrmMessageRemind.Show("保存失败！唯一项出现重复！", "提示");
                }
                else if (ex.Message.Contains("ORA-20002"))
                {
                    FrmMessageRemind.Show(ex.Message.Length >= 48 ? ex.Message.Substring(20, 28) : ex.Message, "提示");
                }
                else
                    FrmShowError.Show(ex);   //更为通用简洁的方式，显示报异常信息框
                flagSave = false;  //保存失败
            }
            finally 
            {
                // Runs after success or failure: with flagSave true every open FrmBasicList window
                // is closed; otherwise the user is asked whether to go back, and only a true
                // dialog result closes them.
                if (flagSave)   //true，代表保存成功。否则，保存失败
                { 
                    //关闭列表窗体
                    foreach (var item in Application.Current.Windows)
                    {
                        if (item is FrmBasicList)
                        {
                            (item as Window).Close();
                        }
                    }
                }
                else
                {
                    if(FrmMessageBox.ShowDialog("保存失败！是否继续返回？", "系统提示") == true)
                    {
                        foreach (var item in Application.Current.Windows)
                        {
                            if (item is FrmBasicList)
                            {
                                (item as Window).Close();
                            }
                        }                    
                    }  
                }
            }
        }
        

        private void CellEditExecute(object parameter)
        {
            // Each edited cell whose row item is a BaseModel gets IsModify set on that row; items
            // of other types are skipped. A row that appears in several cells is simply set more
            // than once.
            if (parameter != null && parameter is IList<DataGridCellInfo>)
            {
                IList<DataGridCellInfo> lst = (parameter as IList<DataGridCellInfo>);
                foreach (var item in lst)
                {
                    if (item.Item is BaseModel)
                    {
                        BaseModel x = (item.Item as BaseModel);
                        x.IsModify = true;
                    }
                }
            }
        }

        /// <summary>
        /// 新增按钮点击事件
        /// </summary>
        /// <param name="parameter"></param>
        private void NewItemClickExecute(object parameter)
        {
        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteClickExecute(object parameter)
        {
            // A non-BaseModel parameter or a missing table shows the failure message without
            // trying a delete. If Delete throws, the error is shown and the grid is left as it
            // was; otherwise SearchIsActive is reset and the grid is rebuilt from the stored
            // arguments.
            if (parameter != null && parameter is BaseModel && table != null)
            {
                BaseModel model = parameter as BaseModel;
                int count = 0;
                try
                {
                    count += table.Delete(model.ID);
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                    return;
                }
                FrmMessageRemind.Show("删除成功！");
                SearchIsActive = true;
                MakeAndFillTable(currentModelName, currentWhere, currentWhereArgs, currentDataGridTable);
            }
            else
            {
                FrmMessageRemind.Show("删除失败！");
            }
        }

        /// <summary>
        /// 查询按钮点击事件
        /// </summary>
        private void SearchExecute()
        {
            // Does nothing until a table exists. Search terms are trimmed before being handed to
            // ITable.Search, and the table's items are then bound to currentDataGridTable rather
            // than the owned grid.
            if (table != null)
            {
                table.Search(SearchCode.Trim(), SearchName.Trim(), SearchIsActive);
                table.BindingItemSouces(currentDataGridTable);
            }
        }


        /// <summary>
        /// 初始化Model中的数据
        /// </summary>
        private void Init()
        {
            #region 绑定事件
            // Each command wraps a private handler in a ViewModelCommand; Init runs from the
            // constructor before SubscribeInit, so all commands are set once the constructor
            // returns.
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            DataGridLoadedCommand = new ViewModelCommand(parameter => DataGridLoadedExecute(parameter));

            TreeItmeDoubleCheckCommand = new ViewModelCommand(parameter => TreeItmeDoubleCheckExecute(parameter));
            SaveClickCommand = new ViewModelCommand(parameter => SaveExecute(parameter));
            CellEditCommand = new ViewModelCommand(parameter => CellEditExecute(parameter));
            NewItemClickCommand = new ViewModelCommand(parameter => NewItemClickExecute(parameter));
            DeleteItemClickCommand = new ViewModelCommand(parameter => DeleteClickExecute(parameter));
            SearchCommand = new ViewModelCommand(parameter => SearchExecute());
            #endregion

            treeViewLoader = LoadTreeView;
        }
        /// <summary>
        /// 订阅消息
        /// </summary>
        private void SubscribeInit()
        {
        }

        /// <summary>
        /// 创建表格．　ModelName：基础数据类型；where和whereArgs：检索条件
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="where"></param>
        /// <param name="whereArgs"></param>
        /// <param name="dataGridTable"></param>
        public void MakeAndFillTable(string modelName, string where, object[] whereArgs, DataGrid dataGridTable)
        {

            // The arguments are stored before the null check, so even a call with a null grid
            // changes what a later save or delete reloads, and the edit flags are cleared in
            // either case.
            currentDataGridTable = dataGridTable;
            currentWhere= where;
            currentModelName = modelName;
            currentWhereArgs = whereArgs;

            SetCanNotChange();
            if (dataGridTable == null) return;

            // Columns and ItemsSource are cleared before the new table is created, so if the model
            // name matches no type the grid is left empty while the table field still holds the
            // previous ITable.
            dataGridTable.Columns.Clear();
            dataGridTable.ItemsSource = null;

            //使用反射创建子类
            MakeAndFillTableByReflection(modelName, where, whereArgs, dataGridTable);

        }

        /// <summary>
        /// 此工厂模式是老方式 添加了对象模型类的绑定
        /// </summary>
        /// <param name="ModelName"></param>
        /// <param name="where"></param>
        /// <param name="whereArgs"></param>
        /// <param name="dataGridTable"></param>
        public void MakeAndFillTableByFactory(string ModelName, string where, object[] whereArgs, DataGrid dataGridTable)
        {
            // Builds one column per entry of table.Columns, then loads rows with GetAllList;
            // nothing happens when there is no table or it has no columns.
            if (table != null)
            {
                if (table.Columns != null && table.Columns.Count > 0)
                {

                    foreach (Column column in table.Columns)
                    {

                        if (column.PropertyName == "ModiTime" || column.PropertyName == "ModiOperId" || column.PropertyName == "OperId")
                        {
                            continue;  //不显示修改时间、修改人、录入人
                        }

                        // Type checks run in order: a bool property always gets a check box, even
                        // if LstContent is set. Otherwise a non-null LstContent gives a combo box
                        // that stores each item's Key and shows its Value, whatever the property
                        // type. DateTime gets a two-way text column formatted as yyyy-MM-dd
                        // HH:mm:ss, and everything else gets a plain text column.
                        if (column.PropertyType == "bool")
                        {
                            dataGridTable.Columns.Add(new DataGridCheckBoxColumn()
                            {
                                Header = column.HeaderName,
                                Binding = new Binding(column.PropertyName),
                                IsReadOnly = column.IsReadOnly


                            });
                            continue;
                        }
                        if (column.LstContent != null)
                        {
                            dataGridTable.Columns.Add(new DataGridComboBoxColumn()
                            {
                                Header = column.HeaderName,
                                SelectedValueBinding = new Binding(column.PropertyName),
                                ItemsSource = column.LstContent,
                                SelectedValuePath = "Key",
                                DisplayMemberPath = "Value",
                                IsReadOnly = column.IsReadOnly
                            });
                            continue;
                        }


                        else
               if (column.PropertyType == "DateTime")
                        {
                            dataGridTable.Columns.Add(new DataGridTextColumn()
                            {
                                Header = column.HeaderName,
                                Binding = new Binding(column.PropertyName) { StringFormat = "yyyy-MM-dd HH:mm:ss", Mode = BindingMode.TwoWay },
                                IsReadOnly = column.IsReadOnly
                            });
                            continue;
                        }

                        else
                        {
                            DataGridTextColumn dgc = new DataGridTextColumn()
                            {
                                Header = column.HeaderName,
                                Binding = new Binding(column.PropertyName),
                                IsReadOnly = column.IsReadOnly
                            };


                            //增加编辑时的约束
                            if (column.Length > 0)
                            {
                                // The limit applies only while editing, through a TextBox
                                // MaxLength style; a Length of zero or below adds no limit.
                                Style style = new Style(typeof(System.Windows.Controls.TextBox));
                                style.Setters.Add(new Setter(System.Windows.Controls.TextBox.MaxLengthProperty, column.Length));

                                dgc.EditingElementStyle = style;
                            }

                            dataGridTable.Columns.Add(dgc);
                            continue;
                        }
                    }
                    // A load failure shows only the exception message; the columns built above
                    // stay in the grid.
                    try
                    {
                        table.GetAllList();
                    }
                    catch (Exception ex)
                    {
                        FrmMessageRemind.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Override 方式
        /// </summary>
        public void MakeAndFillTableByFactory(string ModelName, string where, object[] whereArgs)
        {
            if (this.dataGridTable != null)
            {
                MakeAndFillTableByFactory(ModelName, where, whereArgs, dataGridTable);
            }
        }

        /// <summary>
        /// 通过反射的方式创建表格
        /// </summary>
        /// <param name="ModelName"></param>
        /// <param name="where"></param>
        /// <param name="whereArgs"></param>
        /// <param name="dataGridTable"></param>
        public void MakeAndFillTableByReflection(string ModelName, string where, object[] whereArgs, DataGrid dataGridTable)
        {
            //引用程序集
            Assembly asm = Assembly.Load("AlneDor.Model");
            //调用程序集中的类型; 第一个参数要包含名空间
            //此处直接使用表名在XYHis.Model程序集中进行类型匹配，modelName是无命名空间的类名.E.g:Test
            Type type = asm.GetType("AlneDor.Model." + ModelName);

            // The open generic type is closed over the found model type, e.g. a model type Foo
            // gives TableViewModel<AlneDor.Model.Foo>, and constructed with (where, whereArgs,
            // dataGridTable). A missing matching constructor or any exception from it is caught
            // and reported, leaving table unchanged.
            Type t = typeof(TableViewModel<>);
            // ModelName must be a class name without namespace in the AlneDor.Model assembly. If
            // no such type exists, nothing happens and the previous table stays in place.
            if (type != null)
            {
                try
                {
                    Type t1 = t.MakeGenericType(type);  //动态生成类型体
                    table = Activator.CreateInstance(t1, where, whereArgs, dataGridTable) as ITable;  //根据动态生成的类型创建实例

                    // A new table puts the form into add-new mode, which clears IsModifying and
                    // sets CanChange true, undoing the SetCanNotChange that MakeAndFillTable ran
                    // just before.
                    IsAddNewing = true;
                }
                catch (Exception ex)
                {
                    FrmMessageRemind.Show("创建表格失败！" + ex.Message);
                }
            }
        }
        /// <summary>
        /// CALL 反射
        /// </summary>
        /// <param name="ModelName"></param>
        /// <param name="where"></param>
        /// <param name="whereArgs"></param>
        public void MakeAndFillTableByReflection(string ModelName, string where, object[] whereArgs)
        {
            if (this.dataGridTable != null)
            {
                MakeAndFillTableByReflection(ModelName, where, whereArgs, dataGridTable);
            }
        }

        #region 异步
        /// <summary>
        /// 树型菜单 call back
        /// </summary>
        /// <param name="ar"></param>
        void TreeLoaderCallBack(IAsyncResult ar)
        {
            // AsyncState must be the loader delegate itself so that EndInvoke can collect its
            // result; an exception thrown by the loader resurfaces from EndInvoke and is shown in
            // the error box. Both tree properties get the same list instance, and the edit flags
            // are cleared once the tree is in.
            Func<List<TreeNodeItem<GblBaseTableItem>>> func = ar.AsyncState as Func<List<TreeNodeItem<GblBaseTableItem>>>;
            if (ar.IsCompleted)
            {
                try
                {

                    PropertyNodeItems = NodeItemsAll = func.EndInvoke(ar);

                    SetCanNotChange();
                }
                catch (Exception ex) { FrmShowError.Show(ex); }
            }
        }

        /// <summary>
        /// 明细表格 call back
        /// </summary>
        /// <param name="ar"></param>
        private void AllListLoaderCallBack(IAsyncResult ar)
        {
            Action act = ar.AsyncState as Action;
            if (ar.IsCompleted)
            {
                // Clears the edit flags and binds the table's items to the owned grid, not to
                // currentDataGridTable.
                SetCanNotChange();
                table.BindingItemSouces(dataGridTable);
            }
        }
        #endregion
        /// <summary>
        /// 加载所有树型列表
        /// </summary>
        /// <returns></returns>
        public List<TreeNodeItem<GblBaseTableItem>> LoadTreeView()
        {
            // Fetches the entries through DBClientService with the condition text IsActive and no
            // arguments, caches them in lstBaseTableAll, and builds the tree from them.
            lstBaseTableAll = DBClientService.GetList<GblBaseTableItem>("IsActive", new object[0]);
            //构造树形菜单
            return LoadTreeView(lstBaseTableAll);
        }
        /// <summary>
        /// 构造树形菜单
        /// </summary>
        /// <returns></returns>
        public List<TreeNodeItem<GblBaseTableItem>> LoadTreeView(List<GblBaseTableItem> lstAll)
        {
            List<TreeNodeItem<GblBaseTableItem>> treItems = null;
            // The smallest ParentID in the list is taken as the root level: with ParentIDs 0, 1, 1
            // and 3, the entries whose ParentID is 0 become top nodes. An empty list makes Min
            // throw InvalidOperationException, and a null list fails in Select.
            int pId = lstAll.Select(lst => lst.ParentID).ToList().Min();
            treItems = BuildTree(pId, lstAll);
            return treItems;
        }

        /// <summary>
        /// 树形菜单构造方法
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        private List<TreeNodeItem<GblBaseTableItem>> BuildTree(int pID, List<GblBaseTableItem> lstAll)
        {
            // Recursive: each entry whose ParentID equals pID becomes a node, and its children are
            // built by a further call with that entry's ID. Entries not reachable from the root
            // level are left out, and the ParentID links must form a tree, since a cycle would
            // recurse without end. The node keeps the entry in ItemInfo, which the tree
            // double-click reads back.
            List<TreeNodeItem<GblBaseTableItem>> treItems = new List<TreeNodeItem<GblBaseTableItem>>();
            List<GblBaseTableItem> al;
            TreeNodeItem<GblBaseTableItem> treeNode;
            if (lstAll != null && lstAll.Count > 0)
            {   //根据传入的节点类型参数，遍历过滤出来所有的符合该节点类型的子节点
                al = lstAll.FindAll(t => t.ParentID == pID);

                foreach (GblBaseTableItem t in al)
                {
                    treeNode = new TreeNodeItem<GblBaseTableItem>();

                    treeNode.ItemInfo = t;
                    treeNode.ID = t.ID.ToString();

                    treeNode.DisplayName = t.Name;
                    treeNode.Name = t.Name;

                    treeNode.ParentId = pID.ToString();
                    treeNode.Children = BuildTree(t.ID, lstAll);
                    treItems.Add(treeNode);
                }
            }
            return treItems;
        }

        /// <summary>
        /// 将所有修改相关标识的标识位设置为false
        /// </summary>
        private void SetCanNotChange()
        {
            // Order matters: clearing IsAddNewing recomputes CanChange from IsModifying, which can
            // set it true again, so IsModifying is cleared last and its setter leaves CanChange
            // false. The flag variable only carries false through the assignments.
            bool flag;
            CanChange = flag = false;
            IsAddNewing = flag = flag;
            IsModifying = flag;
        }

        /// <summary>
        /// 获取当前时间
        /// </summary>
        public DateTime DataTimeNow
        {
            get
            {
                // Evaluated on each read, so every binding refresh gets the current local time.
                return DateTime.Now;
            }
        }
    }
}
