/*
 * Manages invoice number ranges shown in a data grid. Each load runs off the UI thread through the
 * loader delegate's BeginInvoke; LoaderCallBack then stores the result, leaves edit mode and
 * filters the rows of the current invoice type for display. The cell-edit command queues edited
 * rows, and Save sends them together; Save, Cancel and Delete each clear the queue and load again.
 * SetControlStatus switches between browsing and editing by setting the read-only flags and the
 * enabled toolbar buttons. Save, add, modify and delete first check the user's rights for this
 * module.
 */
using System;
using System.Collections.Generic;
using System.Linq;using System.Text;using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Framework;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Toolkit;


namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// Keeps every invoice range in GblInvRegAllList, shows those of InvType in GblInvRegList, and
    /// queues edited rows in SaveGblInvRegList until Save, Cancel or the screen is opened again.
    /// </summary>
    public class FrmInvoiceManageViewModel : ViewModelBase
    {
        #region 变量
        /// <summary>
        /// Loads every stored range. It is held as a delegate so it can be started with BeginInvoke
        /// and passed as the async state, from which LoaderCallBack gets it back to call EndInvoke.
        /// InitCommand assigns it, so a load started before that would find it null.
        /// </summary>
        private Func<List<GblInvReg>> LoaderGblInvRegList;
        //中心库对象List
        private List<GblInvReg> _gblInvRegList = new List<GblInvReg>();

        /// <summary>
        /// Unfiltered result of the last load. GblInvRegList is only ever derived from it by
        /// invoice type, so switching type needs no new query.
        /// </summary>
        private List<GblInvReg> _gblInvRegAllList = new List<GblInvReg>();

        //用于保存时Modify的对象
        private List<GblInvReg> _saveGblInvRegList = new List<GblInvReg>();

        //当前选中项
        public GblInvReg _selectedGblInvReg;
        //控件是否可以改变
        private bool _isCanChange = false;
        //发票类型
        private string _invType =1.ToString();
        #endregion

        #region Constructor
        /// <summary>
        /// InitCommand must run first because it assigns the loader delegate that the commands use.
        /// SubscribeInit has an empty body.
        /// </summary>
        public FrmInvoiceManageViewModel()
        {
            InitCommand();
            SubscribeInit();
        }
        #endregion

        #region Command
        protected override void InitCommand()
        {
            LoaderGblInvRegList = LoadGblInvRegList;
            UserControlLoadedCommand = new ViewModelCommand(UserControlLoadedExecute);
            SaveItemClickCommand = new ViewModelCommand((
                parameter) => { Save(); }
            );
            NewItemClickCommand = new ViewModelCommand((
                parameter) => { NewItemClickExecute(parameter); }
            );
            ModifyClickCommand = new ViewModelCommand((
                parameter) => { ModifyExecute(); }
            );
            DeleteClickCommand = new ViewModelCommand((
                parameter) => { DeleteClickExecute(parameter); }
            );
            CellEditCommand = new ViewModelCommand((
                parameter) => { CellEditExecute(); }
            );
            CancelCommand = new ViewModelCommand((
                parameter) => { CancelExecute(); }
            );

            GetGblInvRegByTypeCommand = new ViewModelCommand((
                parameter) => { GetGblInvRegByTypeExecute(parameter); }
            );
        }
        #endregion
        #region 事件
        private void SubscribeInit()
        {
           
        }
        private List<GblInvReg> LoadGblInvRegList()
        {
           // When started through BeginInvoke this runs on a thread-pool thread, so it must not
           // touch UI objects.
           return DBClientService.GetAllList<GblInvReg>();
            
        }
        /// <summary>
        /// Does nothing, and shows no message, when the queue is empty. Otherwise it sends the
        /// queued rows with the user ID and the current InvType, and reports success only when
        /// ErrorCode is 0. The queue is cleared and the data reloaded on failure too, so the grid
        /// then shows what is stored.
        /// </summary>
        private void Save()
        {
            if (!IsCanAccessThisModule("系统维护", "发票管理", "编辑"))
            {
                MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return;
            }

            if (SaveGblInvRegList != null && SaveGblInvRegList.Count > 0)
            {

                // Drops queued rows whose start number, end number and name are all null or
                // whitespace. For example, StartInvoNo "  ", EndInvoNo null and Name "" is
                // dropped, while a row with any one of the three filled is kept.
                var gblInvRegList = SaveGblInvRegList.Where(t=> (t.StartInvoNo != null && t.StartInvoNo.Trim() != string.Empty) || (t.EndInvoNo != null && t.EndInvoNo.Trim() != string.Empty) || (t.Name != null && t.Name.Trim() != string.Empty));
                ReturnValue result = AlneDor.Config.Service.SystemMaintenance.SaveInvoiceInfo(gblInvRegList.ToList(), UserProfiles.UserID, InvType);
                if (result.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("保存成功！");
                }
                else
                {
                    FrmMessageRemind.Show("保存失败！");
                }
                // Cleared before the reload so rows from this round are not sent again.
                SaveGblInvRegList.Clear();
                // BeginInvoke passes the delegate itself as AsyncState, which is how
                // LoaderCallBack finds the delegate to finish the call.
                LoaderGblInvRegList.BeginInvoke(LoaderCallBack, LoaderGblInvRegList);
            }
        }

        /// <summary>
        /// Completion callback of every load, run on the load's thread rather than the UI thread.
        /// EndInvoke returns the list or rethrows the load's exception, which FrmShowError shows.
        /// On success the screen leaves edit mode and the grid is filtered again to InvType.
        /// </summary>
        private void LoaderCallBack(IAsyncResult result)
        {
            Func<List<GblInvReg>> del = result.AsyncState as Func<List<GblInvReg>>;
            if (result.IsCompleted)
            {
                try
                {
                    // Replacing the whole list goes through SetProperty, so views bound to
                    // GblInvRegAllList are notified.
                    GblInvRegAllList = del.EndInvoke(result);
                    SetControlStatus(false);
                    GetLstGblInvReg(InvType);
                   
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            }
            else
            {
                FrmMessageRemind.Show("获取数据失败");
            }
        }

        /// <summary>
        /// Rebuilds the visible list by exact, case-sensitive string match on InvType, so "2" keeps
        /// only rows whose InvType is "2". When the full list is null, the visible list is left as
        /// it was.
        /// </summary>
        private void GetLstGblInvReg(string invType)
        {
            if (GblInvRegAllList != null)
            {
                GblInvRegList = GblInvRegAllList.Where(t => t.InvType == invType).ToList();                        
            }
        }
        #endregion 
        #region 属性
        /// <summary>
        /// 界面初始化
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 增加按钮
        /// </summary>
        public ICommand NewItemClickCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteClickCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 修改
        /// </summary>
        public ICommand ModifyClickCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveItemClickCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 修改单元格值
        /// </summary>
        public ICommand CellEditCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 请求该类的数据
        /// </summary>
        public ICommand GetGblInvRegByTypeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 所有对象
        /// </summary>
        public List<GblInvReg> GblInvRegList
        {
            get { return _gblInvRegList; }
            set
            {
                SetProperty(ref _gblInvRegList, value);
            }
        }

        public List<GblInvReg> GblInvRegAllList
        {
            get { return _gblInvRegAllList; }
            set
            {
                SetProperty(ref _gblInvRegAllList, value);
            }
        }

        /// <summary>
        /// 需要保存的对象
        /// </summary>
        public List<GblInvReg> SaveGblInvRegList
        {
            get { return _saveGblInvRegList; }
            set
            {
                // Unlike the other list properties, this setter raises no change notification.
                _saveGblInvRegList = value;
            }
        }

        /// <summary>
        /// 控件是否可以改变
        /// </summary>
        public bool IsCanChange
        {
            get { return _isCanChange; }
            set
            {
                SetProperty(ref _isCanChange, value);
            }
        }

        /// <summary>
        /// 发票类型
        /// </summary>
        public string InvType
        {
            // Falls back to "1" when set to null, so Save and the filter never receive a null
            // type.
            get { return _invType ?? 1.ToString() ; }
            set
            {
                // Raises no change notification; the type takes effect only through the methods
                // that read it.
                _invType = value;
            }
        }

        /// <summary>
        /// 当前选择项
        /// </summary>
        public GblInvReg SelectedGblInvReg
        {
            get { return _selectedGblInvReg; }
            set
            {
                SetProperty(ref _selectedGblInvReg, value);
            }
        }


        #endregion
        #region 方法

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Opening the screen always starts on type "2", replacing the field's initial "1".
            // Edits queued on an earlier visit are dropped before loading.
            InvType = 2.ToString();
            SaveGblInvRegList.Clear();
            LoaderGblInvRegList.BeginInvoke(LoaderCallBack, LoaderGblInvRegList);
        }

        /// <summary>
        /// 增行按钮
        /// </summary>
        /// <param name="parameter"></param>
        private void NewItemClickExecute(object parameter)
        {
            // The parameter is expected to be the grid itself; a null parameter does nothing.
            if (parameter != null)
            {
                if (!IsCanAccessThisModule("系统维护", "发票管理", "编辑"))
                {
                    MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                    return;
                }

                SetControlStatus(true);
                DataGrid view = parameter as DataGrid;
                // Only this command sets it to true, and SetControlStatus(false) clears it.
                IsInModify = true;
                // Scrolling first lets the grid generate the last row's container.
                // ContainerFromIndex returns null for rows not yet generated, in which case the
                // row is simply not selected.
                view.ScrollIntoView(view.Items.GetItemAt(view.Items.Count - 1));
                DataGridRow gridRow = (DataGridRow)view.ItemContainerGenerator.
                                        ContainerFromIndex(view.Items.Count - 1);
                if (gridRow != null)
                {
                    gridRow.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 编辑模式切换
        /// </summary>
        private void ModifyExecute()
        {
            if (!IsCanAccessThisModule("系统维护", "发票管理", "编辑"))
            {
                MessageBox.Show("你没有编辑权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // Only switches to edit mode; no row is queued until a cell is edited.
            SetControlStatus(true);
        }

        /// <summary>
        /// 单元格修改
        /// </summary>
        private void CellEditExecute()
        {
            // With no selected row the edit is ignored and nothing is queued. The Contains check
            // keeps one queue entry per row however many of its cells change.
            if (SelectedGblInvReg != null)
            {
                SetControlStatus(true);
                if (!SaveGblInvRegList.Contains(SelectedGblInvReg))
                {
                    // A new range takes the type shown when it is entered
                    if (string.IsNullOrEmpty(SelectedGblInvReg.InvType)) SelectedGblInvReg.InvType = InvType;
                    SaveGblInvRegList.Add(SelectedGblInvReg);
                }
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void CancelExecute()
        {
            // Discards the queued edits without saving and reloads. The reload's callback leaves
            // edit mode, and the grid shows the freshly loaded rows in place of the edited
            // objects.
            SaveGblInvRegList.Clear();
            LoaderGblInvRegList.BeginInvoke(LoaderCallBack, LoaderGblInvRegList);
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteClickExecute(object parameter)
        {
            if (parameter != null)
            {
                // Deleting needs the separate "删除/作废" right rather than the edit right.
                if (!IsCanAccessThisModule("系统维护", "发票管理", "删除/作废"))
                {
                    MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                DataGrid dataGrid = parameter as DataGrid;
                if (dataGrid.SelectedItems != null && dataGrid.SelectedItems.Count > 0)
                {
                    // Edit mode is left before the confirmation, so declining the dialog still
                    // returns the screen to browsing.
                    SetControlStatus(false);
                    // The dialog result is compared with true, so both false and null cancel.
                    if (FrmMessageBox.ShowDialog(string.Format("你将要删除[{0}]行数据，请确定！", dataGrid.SelectedItems.Count), "系统提示") == true)
                    {
                        // The selected rows are read here on the UI thread; the delete and the
                        // reload run off it. The count shown is of rows actually passed to
                        // Delete, after null items are skipped.
                        List<object> selectedItems = dataGrid.SelectedItems.Cast<object>().ToList();
                        // The reload shows the stored ranges, so queued edits go as on 取消.
                        SaveGblInvRegList.Clear();
                        Task.Factory.StartNew
                            (
                            () =>
                            {
                                List<GblInvReg> deleteList = new List<GblInvReg>();
                                foreach (object del in selectedItems)
                                {
                                    GblInvReg gblInvRegDelete = (GblInvReg)del;
                                    if (gblInvRegDelete != null)
                                    {
                                        // Each row passed to Delete is flagged IsModify first.
                                        gblInvRegDelete.IsModify = true;
                                        deleteList.Add(gblInvRegDelete);
                                    }
                                }
                                DBClientService.Delete<GblInvReg>(deleteList, false);
                                FrmMessageRemind.Show(string.Format("成功删除[{0}]行数据！", deleteList.Count));
                                // The reload's callback filters to whatever type is current when
                                // it finishes.
                                LoaderGblInvRegList.BeginInvoke(LoaderCallBack, LoaderGblInvRegList);
                            }
                            );
                    }
                }
            }
        }

        private void GetGblInvRegByTypeExecute(object parameter)
        {
            // A null parameter is ignored. Any other value is used through ToString, so the number
            // 1 and the string "1" select the same type.
            if (parameter != null)
            {
                // Filters before storing the new type. Queued edits stay in the save list across a
                // type switch and keep the type they were entered under.
                string invType = parameter.ToString();
                GetLstGblInvReg(invType);
                InvType = invType;
            }
        }
        /// <summary>
        /// 设置编辑状态下的项
        /// </summary>
        /// <param name="change"></param>
        private void SetControlStatus(bool change)
        {
            // true enters editing: Add, Modify and Delete are disabled and Cancel and Save are
            // enabled. false reverses each of these and also clears IsInModify. Save and Cancel
            // are enabled only while editing, so every completed load locks them again.
            IsCanChange = change;
            IsReadOnly = !change;
            if (change)
            {
                ButtonEnabled.Add = false;
                ButtonEnabled.Modify = false;
                ButtonEnabled.Delete = false;
                ButtonEnabled.Cancel = true;
                ButtonEnabled.Save = true;
            }
            else
            {
                ButtonEnabled.Add = true;
                ButtonEnabled.Modify = true;
                ButtonEnabled.Delete = true;
                ButtonEnabled.Cancel = false;
                ButtonEnabled.Save = false;
                IsInModify = false;
            }
        }
        #endregion
    }
}
