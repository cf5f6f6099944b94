/*
 * Builds an editable grid for any BaseModel entity. Reflection over the entity's public read-write
 * properties supplies the columns, and DBClientService supplies the rows, either all of them or
 * those matching a where clause with arguments. The constructor must create the columns, hook the
 * grid, load and bind, in that order. _allList holds what was read; Search narrows _list from it
 * without reading again. Save walks _list, adding rows whose ID is 0 and updating rows that the
 * grid's edit hook flagged IsModify, then calls UtilsLocCache.GetCacheAll<T>(false).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    /// <summary>
    /// 按实体类型生成的基础数据表格：列取实体的公共属性，数据按条件从服务端读取
    /// </summary>
    /// <typeparam name="T">AlneDor.Model 中的实体类型</typeparam>
    public class TableViewModel<T> : ITable where T : BaseModel, new()
    {
        /// <summary>
        /// 不显示的属性：主键与实体的状态标记
        /// </summary>
        private static readonly string[] HiddenProperties = { "ID", "IsNew", "IsModify", "IsDelete" };

        private readonly string _where;
        private readonly object[] _whereArgs;

        /// <summary>
        /// 读取的全部数据
        /// </summary>
        private List<T> _allList = new List<T>();

        /// <summary>
        /// 表格中显示的数据（查询后为全部数据的子集）
        /// </summary>
        private List<T> _list = new List<T>();

        /// <summary>
        /// 生成列、读取数据并绑定到表格
        /// </summary>
        /// <param name="where">检索条件，为空时读取全部</param>
        /// <param name="whereArgs">检索条件参数</param>
        /// <param name="dg">表格</param>
        public TableViewModel(string where, object[] whereArgs, DataGrid dg)
        {
            _where = where;
            // A null argument array becomes empty so the new-row hook can index it; a "@n" in the
            // where clause past the array's end throws when a new row starts.
            _whereArgs = whereArgs ?? new object[0];
            Columns = MakeColumns();
            if (dg != null)
            {
                // Without this the grid would also generate its own columns, including ID and the
                // state flags that MakeColumns leaves out.
                dg.AutoGenerateColumns = false;
                foreach (Column column in Columns)
                {
                    dg.Columns.Add(MakeGridColumn(column));
                }
                // 编辑过的行标记为已修改，保存时更新
                dg.RowEditEnding += (s, e) =>
                {
                    BaseModel model = e.Row.Item as BaseModel;
                    if (model != null) model.IsModify = true;
                };
                // 新行取本列表的条件：启用，条件中“字段=@n”（或“==”）的字段取第n个参数，保存后仍在本列表中
                dg.InitializingNewItem += (s, e) =>
                {
                    if (typeof(T).GetProperty("IsActive") != null) e.NewItem.SetPropertyValue("IsActive", true);
                    // Example: where "ClinicID==@0 and Type=@1" with arguments {5, "A"} gives a
                    // new row ClinicID 5 and Type "A". Fields the entity lacks are skipped.
                    foreach (Match m in Regex.Matches(_where ?? string.Empty, @"(\w+)\s*==?\s*@(\d+)"))
                    {
                        if (typeof(T).GetProperty(m.Groups[1].Value) != null) e.NewItem.SetPropertyValue(m.Groups[1].Value, _whereArgs[int.Parse(m.Groups[2].Value)]);
                    }
                };
            }
            // Loading comes before binding because binding reads _list; with a null grid the data
            // is still loaded.
            GetAllList();
            BindingItemSouces(dg);
        }

        /// <summary>
        /// DataGrid表格中绑定的相关列信息
        /// </summary>
        public List<Column> Columns { get; set; }

        /// <summary>
        /// 表格绑定的实体类型
        /// </summary>
        public Type ModelClassType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// 读取网格需要显示的数据
        /// </summary>
        public void GetAllList()
        {
            _allList = string.IsNullOrEmpty(_where) ? DBClientService.GetAllList<T>() : DBClientService.GetList<T>(_where, _whereArgs);
            // Both fields refer to the same list until Search replaces _list. A new _list reaches
            // the grid only when BindingItemSouces is called again.
            _list = _allList;
        }

        /// <summary>
        /// 绑定网格数据
        /// </summary>
        public void BindingItemSouces(DataGrid dg)
        {
            if (dg != null) dg.ItemsSource = _list;
        }

        /// <summary>
        /// 保存数据：编号为0的行新增，已修改的行更新
        /// </summary>
        public bool Save(ref bool isSave)
        {
            foreach (T item in _list.ToList())
            {
                // ID 0 marks a row not yet stored. The returned ID is written back so a later save
                // takes the update branch instead of adding the row again.
                if (item.ID == 0)
                {
                    item.ID = DBClientService.Add(item);
                }
                else if (item.IsModify)
                {
                    DBClientService.Update(item);
                    item.IsModify = false;
                }
            }
            // 其它界面的下拉框取自缓存：重新读取（如诊所维护、项目字典）
            AlneDor.Config.Common.UtilsLocCache.GetCacheAll<T>(false);
            // Both the flag and the return value are true whenever the loop finishes; this method
            // has no false path.
            isSave = true;
            return true;
        }

        /// <summary>
        /// 按编号删除，返回删除的条数
        /// </summary>
        public int Delete(int id)
        {
            return DBClientService.DeleteModelByID<T>(id);
        }

        /// <summary>
        /// 在读取的数据中按代码、名称（包含）与是否有效筛选；实体没有的字段不参与筛选
        /// </summary>
        public void Search(string code, string name, bool isActive)
        {
            // Example: code "01", name empty and isActive true keeps rows whose Code contains "01"
            // and whose IsActive is true. An empty name skips that test, and the match is
            // case-sensitive.
            _list = _allList.Where(t => Contains(t, "Code", code) && Contains(t, "Name", name) && IsActive(t, isActive)).ToList();
        }

        private static bool Contains(T item, string propertyName, string value)
        {
            if (string.IsNullOrEmpty(value) || typeof(T).GetProperty(propertyName) == null) return true;
            object v = item.GetPropertyValue(propertyName);
            return v != null && v.ToString().Contains(value);
        }

        private static bool IsActive(T item, bool isActive)
        {
            object v = typeof(T).GetProperty("IsActive") == null ? null : item.GetPropertyValue("IsActive");
            // Rows with no IsActive property, or with a null value, pass whatever the flag is.
            return !(v is bool) || (bool)v == isActive;
        }

        /// <summary>
        /// 按实体的公共可写属性生成列；“IsActive”列标题为“可用”
        /// </summary>
        private static List<Column> MakeColumns()
        {
            List<Column> columns = new List<Column>();
            foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0 || HiddenProperties.Contains(p.Name)) continue;
                // Nullable types are unwrapped, so int? is labelled "int" like int. Other types
                // keep their short CLR name and fall through to a text column.
                Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                string typeName = type == typeof(bool) ? "bool" : type == typeof(DateTime) ? "DateTime" : type == typeof(string) ? "string" : type == typeof(int) ? "int" : type.Name;
                columns.Add(new Column
                {
                    HeaderName = p.Name == "IsActive" ? "可用" : p.Name,
                    PropertyName = p.Name,
                    PropertyType = typeName
                });
            }
            return columns;
        }

        private static DataGridColumn MakeGridColumn(Column column)
        {
            if (column.PropertyType == "bool")
            {
                return new DataGridCheckBoxColumn { Header = column.HeaderName, Binding = new Binding(column.PropertyName), SortMemberPath = column.PropertyName, IsReadOnly = column.IsReadOnly };
            }
            Binding binding = new Binding(column.PropertyName);
            if (column.PropertyType == "DateTime")
            {
                // Applies only to DateTime columns; bool columns return earlier as check boxes.
                binding.StringFormat = "yyyy-MM-dd HH:mm:ss";
            }
            return new DataGridTextColumn { Header = column.HeaderName, Binding = binding, SortMemberPath = column.PropertyName, IsReadOnly = column.IsReadOnly };
        }
    }
}
