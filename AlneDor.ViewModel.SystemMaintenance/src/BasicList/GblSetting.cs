/*
 * Loads the global setting rows from the database service through an asynchronous delegate call,
 * shows them in a WPF DataGrid, filters them by a name search, and saves or deletes them.
 * AllListTemp keeps the full loaded list and AllList holds the list shown. The loader callback
 * sets both to the same list, Search derives AllList from AllListTemp, and Save writes the union
 * of both. Search and Save both read AllListTemp, which stays null until the load started by
 * GetAllList completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using System.Windows.Controls;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseForm;
using System.Data;
using AlneDor.Toolkit.WPFTools;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using AlneDor.IServices.OuSystem;

namespace AlneDor.ViewModel.SystemMaintenance.BasicList
{
    public class GblSetting : ViewModelBase, ITable
    {

        #region Fields
        /// <summary>
        /// Grid given to the constructor; GetAllList binds it and Search pushes results into it,
        /// and Search allows it to be null.
        /// </summary>
        private DataGrid dg;

        /// <summary>
        /// Delegate over LoadAllList, kept so the same instance is both invoked and handed to
        /// LoaderCallBack as async state for EndInvoke.
        /// </summary>
        private Func<List<Model.GblSetting>> loader;

        /// <summary>
        /// Full list as loaded; Search filters from it and never replaces it.
        /// </summary>
        private List<Model.GblSetting> _allListTemp;

        /// <summary>
        /// List the grid shows: either the full list or a Search result.
        /// </summary>
        private List<Model.GblSetting> _allList;

        private List<Column> _columns = new List<Column>();
        #endregion

        #region 构造
        public GblSetting(DataGrid datagrid)
        {
            this.dg = datagrid;

            this.loader = new Func<List<Model.GblSetting>>(LoadAllList);

            // One Column per shown property, in this order; PropertyName keeps each member's exact
            // casing (DescRIBTION, PIORITY, BASETable), and PropertyType names the type as text.
            this.Columns.Add(new Column() { HeaderName = "参数名称", PropertyName = "KeyNum", PropertyType = "string", LstContent = null });
            this.Columns.Add(new Column() { HeaderName = "参数值", PropertyName = "SetValue", PropertyType = "string", LstContent = null });
            this.Columns.Add(new Column() { HeaderName = "参数描述", PropertyName = "DescRIBTION", PropertyType = "string", LstContent = null });
            this.Columns.Add(new Column() { HeaderName = "重要级别", PropertyName = "PIORITY", PropertyType = "long", LstContent = null });
            this.Columns.Add(new Column() { HeaderName = "对应基本表", PropertyName = "BASETable", PropertyType = "string", LstContent = null });
            this.Columns.Add(new Column() { HeaderName = "最后修改时间", PropertyName = "ModiTime", PropertyType = "DateTime", LstContent = null });
            this.Columns.Add(new Column() { HeaderName = "最后修改人", PropertyName = "ModiOperId", PropertyType = "long", LstContent = null });
        }
        #endregion

        #region GetAllList() 从业务层获取数据
        public void GetAllList()
        {
            // Returns at once while the load runs in the background, so both lists are still null
            // right after this call until LoaderCallBack stores the result.
            this.loader.BeginInvoke(new AsyncCallback(LoaderCallBack), this.loader);
            // The binding is by property path, so it can be set up before the load finishes.
            this.BindingItemSouces(this.dg);
        }

        private List<Model.GblSetting> LoadAllList() {
            return DBClientService.GetAllList<Model.GblSetting>();
        }

        private void LoaderCallBack(IAsyncResult ar)
        {
           // AsyncState is the loader passed in GetAllList; EndInvoke on it returns the list or
           // rethrows any exception from LoadAllList, which is then shown to the user.
           Func<List<AlneDor.Model.GblSetting>> temp = ar.AsyncState as Func<List<AlneDor.Model.GblSetting>>;

            if (ar.IsCompleted)
            {
                try
                {
                    // Both properties get the same list object, so AllList starts as the full,
                    // unfiltered list.
                    this.AllListTemp = this.AllList = temp.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            }
        }
        #endregion

        #region BindingItemSouces(DataGrid dg) 获取数据填充信息
        public void BindingItemSouces(DataGrid dg)
        {
            // With this view model as DataContext, the AllList path resolves against it.
            dg.DataContext = this;
            dg.SetBinding(DataGrid.ItemsSourceProperty, "AllList");
        }
        #endregion

        #region Properties 字段实体
        /// <summary>
        /// 字段实体
        /// </summary>
        public List<Model.GblSetting> AllListTemp
        {
            get
            {
                return this._allListTemp;
            }
            set
            {
                SetProperty(ref this._allListTemp, value);
            }
        }

        /// <summary>
        /// 字段实体
        /// </summary>
        public List<Model.GblSetting> AllList
        {
            get
            {
                return this._allList;
            }
            set
            {
                SetProperty(ref this._allList, value);
            }
        }

        /// <summary>
        /// 列实体
        /// </summary>
        public List<Column> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        /// <summary>
        /// 类表的类型
        /// </summary>
        public Type ModelClassType
        {
            // Tells callers working through ITable which model type the rows are.
            get { return typeof(Model.GblSetting); }
        }
        #endregion

        #region Save()  保存
        public bool Save()
        {
            // The full list, so edits hidden by the search are saved too, plus rows added to the
            // grid while it was searched.
            List<Model.GblSetting> list = this.AllListTemp.Union(this.AllList).ToList();
            foreach (AlneDor.Model.GblSetting item in list)
            {
                // ID 0 marks a row not yet stored; such rows and edited ones get the current user
                // and the server's time, with one server call per stamped row.
                if (item.IsModify || item.ID==0)
                {
                    item.ModiOperId = UserProfiles.UserID;
                    item.ModiTime = DBClientService.GetServerTime();
                }
            }

            // 各界面读取的系统参数有缓存：保存后改过的参数重新读取（同打印模板设置）
            var keys = list.Where(t => (t.IsModify || t.ID == 0) && !string.IsNullOrEmpty(t.KeyNum)).Select(t => t.KeyNum).ToList();
            bool saved = DBClientService.Save(list, true);
            // Cached settings are refreshed only when the save succeeded; rows with an empty
            // KeyNum are saved but not refreshed.
            if (saved) keys.ForEach(AlneDor.Config.Common.Utils.RefreshGblSetting);
            return saved;
        }
        #endregion

        #region Search 按条件查询
        public void Search(string code, string name, bool isActive)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // KeyNum is compared case-insensitively but DescRIBTION case-sensitively. A null
                // KeyNum or DescRIBTION does not match, and AllListTemp must already be loaded. The
                // code and isActive arguments are ignored.
                AllList = AllListTemp.Where(t => (t.KeyNum != null && t.KeyNum.ToLower().Contains(name.ToLower())) || (t.DescRIBTION != null && t.DescRIBTION.Contains(name))).ToList();
            }
            else
            {
                // Restores the same full list object, not a copy.
                AllList = AllListTemp;
            }
            if (dg != null)
            {
                // A local ItemsSource value takes the place of the AllList binding set in
                // BindingItemSouces.
                dg.ItemsSource = AllList;
            }
        }
        #endregion

        #region Delete 删除
        public int Delete(int id)
        {
            // Deletes by ID in the database and returns the service's result; AllList and
            // AllListTemp are left as they are.
            return DBClientService.DeleteModelByID<AlneDor.Model.GblSetting>(id);
        }
        #endregion

    }
}
