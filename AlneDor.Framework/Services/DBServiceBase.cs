using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using AlneDor.Model;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 数据服务基类：按连接键取得持久化服务，提供常用的增删改查与事务。
    /// 保存规则：主键 ID 为 0 的新增；有 IsModify 标记的实体只在标记为 true 时修改，没有此标记的实体直接修改。
    /// 带 bool 参数的批量方法，参数为 true 时在自己的事务中执行。
    /// </summary>
    public partial class DBServiceBase
    {
        readonly IDataPersist dataRepository;

        /// <summary>
        /// 使用主数据库（AppSettings.ConfigDB_Key）
        /// </summary>
        public DBServiceBase() : this(AppSettings.ConfigDB_Key)
        {
        }

        public DBServiceBase(string key)
        {
            dataRepository = ServiceTaker.GetService<IDataPersist>(key);
        }

        public IDataPersist DataRepository
        {
            get { return dataRepository; }
        }

        /// <summary>
        /// 游标输出参数的类型代码
        /// </summary>
        protected int RefCursorType
        {
            get { return (int)DataBaseType.Cursor; }
        }

        #region 事务

        /// <summary>
        /// 在一个事务中执行，出错时回滚并抛出
        /// </summary>
        public void Commit(Action action)
        {
            dataRepository.WorkUnitAct(action);
        }

        void Run(bool isTran, Action action)
        {
            if (isTran)
                dataRepository.WorkUnitAct(action);
            else
                action();
        }

        #endregion

        #region 查询

        public IQueryable<T> CreateQuery<T>() where T : class
        {
            return dataRepository.GetQueryable<T>();
        }

        public T Get<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return dataRepository.GetQueryable<T>().Where(predicate).FirstOrDefault();
        }

        /// <summary>
        /// 按字符串条件取一条，如 Get&lt;HuStores&gt;("ID=@0", id)
        /// </summary>
        public T Get<T>(string predicate, params object[] values) where T : class
        {
            return dataRepository.GetQueryable<T>().Where(predicate, values).FirstOrDefault();
        }

        public List<T> GetList<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return dataRepository.GetQueryable<T>().Where(predicate).ToList();
        }

        /// <summary>
        /// 按字符串条件取列表，如 GetList&lt;BsHouse&gt;("LocationID=@0 and IsActive", id)
        /// </summary>
        public List<T> GetList<T>(string predicate, params object[] values) where T : class
        {
            return dataRepository.GetQueryable<T>().Where(predicate, values).ToList();
        }

        public List<T> GetAllList<T>() where T : class
        {
            return dataRepository.GetQueryable<T>().ToList();
        }

        /// <summary>
        /// 按主键 ID 取一条，没有时为 null
        /// </summary>
        public T GetModelByID<T>(int id) where T : BaseModel, new()
        {
            return dataRepository.GetQueryable<T>().Where(IdEquals<T>(id)).FirstOrDefault();
        }

        public T GetByKey<T>(int id) where T : class
        {
            return dataRepository.GetQueryable<T>().Where(IdEquals<T>(id)).FirstOrDefault();
        }

        public DateTime GetServerTime()
        {
            DataTable table = dataRepository.SqlHelper.ExecuteDataTable("select now()", null);
            return Convert.ToDateTime(table.Rows[0][0]);
        }

        public DateTime GetServerDate()
        {
            return GetServerTime().Date;
        }

        #endregion

        #region 新增

        /// <summary>
        /// 新增，返回新主键；传入列表时逐条新增并返回条数
        /// </summary>
        public int Add<T>(T entity) where T : class
        {
            var list = entity as IEnumerable;
            if (list != null && !(entity is string))
                return AddAll(list.Cast<object>());
            return Convert.ToInt32(dataRepository.Add(entity));
        }

        public int Add<T>(IEnumerable<T> list) where T : class
        {
            return Add(list, true);
        }

        public int Add<T>(IEnumerable<T> list, bool isTran) where T : class
        {
            int count = 0;
            Run(isTran, () => count = AddAll(list.Cast<object>()));
            return count;
        }

        int AddAll(IEnumerable<object> list)
        {
            int count = 0;
            foreach (object item in list.ToList())
            {
                dataRepository.Add(item);
                count++;
            }
            return count;
        }

        #endregion

        #region 保存

        /// <summary>
        /// 保存（新增或修改），返回主键；传入列表时逐条保存并返回条数
        /// </summary>
        public int Save<T>(T entity) where T : class
        {
            var list = entity as IEnumerable;
            if (list != null && !(entity is string))
                return SaveAll(list.Cast<object>());
            return SaveOne(entity);
        }

        public int Save<T>(IEnumerable<T> list) where T : class
        {
            return Save(list, true);
        }

        public int Save<T>(IEnumerable<T> list, bool isTran) where T : class
        {
            int count = 0;
            Run(isTran, () => count = SaveAll(list.Cast<object>()));
            return count;
        }

        /// <summary>
        /// 保存实体（已有的行不看 IsModify，直接修改），返回 TResult 类型的结果（ErrorCode 为 0，Returns 为主键）
        /// </summary>
        public TResult Save<TResult>(object entity) where TResult : new()
        {
            int id = SaveOne(entity, true);
            TResult result = new TResult();
            SetValue(result, "ErrorCode", 0);
            SetValue(result, "Returns", id);
            return result;
        }

        /// <summary>
        /// 按条件保存：data（一个对象或列表，按同名属性转为 T）中主键已在条件结果中的修改，其余新增（保留给定主键）
        /// </summary>
        public int Save<T>(Expression<Func<T, bool>> predicate, object data) where T : class, new()
        {
            IEnumerable<object> items = data is IEnumerable && !(data is string) ? ((IEnumerable)data).Cast<object>() : new[] { data };
            List<int> existing = dataRepository.GetQueryable<T>().Where(predicate).ToList().Select(t => GetId(t)).ToList();
            int count = 0;
            foreach (object item in items.ToList())
            {
                T entity = item as T ?? CopyTo<T>(item);
                if (existing.Contains(GetId(entity)))
                    dataRepository.Update(entity);
                else
                    dataRepository.Save(entity);
                count++;
            }
            return count;
        }

        /// <summary>
        /// 保存两个相关实体，返回第一个实体 keyName 属性的值
        /// </summary>
        public int Save<T1, T2>(T1 first, T2 second, string keyName, bool isTran) where T1 : class where T2 : class
        {
            Run(isTran, () =>
            {
                SaveOne(first);
                SaveOne(second);
            });
            return Convert.ToInt32(GetValue(first, keyName));
        }

        /// <summary>
        /// 保存主表与明细：明细的外键 foreignKey 设为主表主键，返回主表主键。
        /// 不给外键名时为主表类名去掉两字母前缀加 Id（OuRecipe 为 RecipeId）
        /// </summary>
        public int SaveChild<TMain, TChild>(TMain main, IEnumerable<TChild> children) where TMain : class where TChild : class
        {
            return SaveChild(main, children, typeof(TMain).Name.Substring(2) + "Id", true);
        }

        public int SaveChild<TMain, TChild>(TMain main, IEnumerable<TChild> children, string foreignKey) where TMain : class where TChild : class
        {
            return SaveChild(main, children, foreignKey, true);
        }

        public int SaveChild<TMain, TChild>(TMain main, IEnumerable<TChild> children, string foreignKey, bool isTran) where TMain : class where TChild : class
        {
            int id = 0;
            Run(isTran, () =>
            {
                id = SaveOne(main);
                foreach (TChild child in children.ToList())
                {
                    SetValue(child, foreignKey, id);
                    SaveOne(child);
                }
            });
            return id;
        }

        int SaveAll(IEnumerable<object> list)
        {
            int count = 0;
            foreach (object item in list.ToList())
            {
                SaveOne(item);
                count++;
            }
            return count;
        }

        /// <summary>
        /// ID 为 0 的新增；已有的行在 IsModify 为真（或 updateAlways）时修改
        /// </summary>
        int SaveOne(object entity, bool updateAlways = false)
        {
            int id = GetId(entity);
            if (id == 0)
                return Convert.ToInt32(dataRepository.Add(entity));
            PropertyInfo modify = entity.GetType().GetProperty("IsModify");
            if (updateAlways || modify == null || Convert.ToBoolean(modify.GetValue(entity, null)))
                dataRepository.Update(entity);
            return id;
        }

        #endregion

        #region 修改

        /// <summary>
        /// 修改；传入列表时逐条修改。返回修改的行数：别处已删去的行不计
        /// </summary>
        public int Update<T>(T entity) where T : class
        {
            var list = entity as IEnumerable;
            if (list != null && !(entity is string))
            {
                int count = 0;
                foreach (object item in list.Cast<object>().ToList())
                    count += dataRepository.Update(item);
                return count;
            }
            return dataRepository.Update(entity);
        }

        /// <summary>
        /// 按条件修改部分字段：values 的属性名即字段名，如 Update&lt;BsUser&gt;(new { Password = p }, t => t.ID == id)，返回修改条数
        /// </summary>
        public int Update<T>(object values, Expression<Func<T, bool>> predicate) where T : class
        {
            List<T> rows = dataRepository.GetQueryable<T>().Where(predicate).ToList();
            foreach (T row in rows)
            {
                foreach (PropertyInfo property in values.GetType().GetProperties())
                    SetValue(row, property.Name, property.GetValue(values, null));
                dataRepository.Update(row);
            }
            return rows.Count;
        }

        /// <summary>
        /// 只修改实体中指定的字段（实体没有的字段名略过）
        /// </summary>
        public int Update<T>(T entity, string[] fields) where T : class
        {
            T row = dataRepository.GetQueryable<T>().Where(IdEquals<T>(GetId(entity))).FirstOrDefault();
            if (row == null)
                return 0;
            foreach (string field in fields)
            {
                PropertyInfo property = typeof(T).GetProperty(field);
                if (property != null && property.CanWrite)
                    property.SetValue(row, property.GetValue(entity, null), null);
            }
            dataRepository.Update(row);
            return 1;
        }

        public int ExecuteUpdate<T>(T entity) where T : class
        {
            return Update(entity);
        }

        #endregion

        #region 删除

        /// <summary>
        /// 删除；传入列表时逐条删除
        /// </summary>
        public int Delete<T>(T entity) where T : class
        {
            var list = entity as IEnumerable;
            if (list != null && !(entity is string))
                return DeleteAll(list.Cast<object>());
            dataRepository.Delete(entity);
            return 1;
        }

        public int Delete<T>(IEnumerable<T> list, bool isTran) where T : class
        {
            int count = 0;
            Run(isTran, () => count = DeleteAll(list.Cast<object>()));
            return count;
        }

        public int Delete<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return Delete(predicate, true);
        }

        /// <summary>
        /// 按条件删除，返回删除条数
        /// </summary>
        public int Delete<T>(Expression<Func<T, bool>> predicate, bool isTran) where T : class
        {
            int count = 0;
            Run(isTran, () => count = DeleteAll(dataRepository.GetQueryable<T>().Where(predicate).ToList()));
            return count;
        }

        /// <summary>
        /// 按字符串形式的条件删除，如 "t => t.BillId == 5"；namespaces 为条件中用到的命名空间（此处无须）
        /// </summary>
        public int Delete<T>(string predicate, params string[] namespaces) where T : class
        {
            return DeleteAll(dataRepository.GetQueryable<T>().Where(predicate).ToList());
        }

        public int DeleteModelByID<T>(int id) where T : BaseModel, new()
        {
            return DeleteAll(dataRepository.GetQueryable<T>().Where(IdEquals<T>(id)).ToList());
        }

        int DeleteAll(IEnumerable<object> list)
        {
            int count = 0;
            foreach (object item in list.ToList())
            {
                dataRepository.Delete(item);
                count++;
            }
            return count;
        }

        #endregion

        #region SQL 与存储过程

        /// <summary>
        /// 调用与 T 同名的存储过程，parameters 的属性依次为过程参数，结果集转为 T 的列表
        /// </summary>
        public List<T> QueryEntity<T>(object parameters) where T : new()
        {
            return Query<T>(typeof(T).Name, parameters);
        }

        /// <summary>
        /// 调用与 T 同名的存储过程，结果再按条件筛选
        /// </summary>
        public List<T> QueryEntity<T>(object parameters, Expression<Func<T, bool>> filter) where T : new()
        {
            List<T> list = QueryEntity<T>(parameters);
            return filter == null ? list : list.Where(filter.Compile()).ToList();
        }

        /// <summary>
        /// 调用存储过程，结果集转为 T 的列表
        /// </summary>
        public List<T> Query<T>(string procedure, object parameters) where T : new()
        {
            ISqlHelper helper = dataRepository.SqlHelper;
            return helper.ExecuteDataTable(BuildCall(procedure, parameters, helper), helper.Parameters).TableToList<T>();
        }

        /// <summary>
        /// 调用存储过程，parameters 的属性依次为过程参数
        /// </summary>
        public int ExecuteStoredProcedure(string procedure, object parameters)
        {
            ISqlHelper helper = dataRepository.SqlHelper;
            return helper.ExecuteNonQuery(BuildCall(procedure, parameters, helper), helper.Parameters);
        }

        /// <summary>
        /// 执行查询语句（@name 参数取自 parameters 的同名属性），结果转为 T 的列表
        /// </summary>
        public List<T> ExSqlList<T>(string sql, object parameters) where T : new()
        {
            ISqlHelper helper = dataRepository.SqlHelper;
            AddParameters(helper, parameters);
            return helper.ExecuteDataTable(sql, helper.Parameters).TableToList<T>();
        }

        /// <summary>
        /// 执行查询语句，取第一行第一列
        /// </summary>
        public T ExSqlScalar<T>(string sql, object parameters)
        {
            ISqlHelper helper = dataRepository.SqlHelper;
            AddParameters(helper, parameters);
            DataTable table = helper.ExecuteDataTable(sql, helper.Parameters);
            object value = table.Rows.Count == 0 ? null : table.Rows[0][0];
            if (value == null || value == DBNull.Value)
                return default(T);
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type);
        }

        /// <summary>
        /// 建立 SQL 查询
        /// </summary>
        public SqlQuery CreateSqlQuery(string sql)
        {
            return new SqlQuery(dataRepository, sql);
        }

        static string BuildCall(string procedure, object parameters, ISqlHelper helper)
        {
            var names = new List<string>();
            if (parameters != null)
            {
                foreach (PropertyInfo property in parameters.GetType().GetProperties())
                {
                    helper.AddParameter(property.Name, property.GetValue(parameters, null));
                    names.Add(":" + property.Name);
                }
            }
            return "call " + procedure + "(" + string.Join(", ", names) + ")";
        }

        static void AddParameters(ISqlHelper helper, object parameters)
        {
            if (parameters == null)
                return;
            foreach (PropertyInfo property in parameters.GetType().GetProperties())
                helper.AddParameter(property.Name, property.GetValue(parameters, null));
        }

        #endregion

        #region 描述

        /// <summary>
        /// 表说明：类的 Description 特性，没有时为类名
        /// </summary>
        public string GetTableDescByType(Type type)
        {
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(type, typeof(DescriptionAttribute));
            return attribute == null ? type.Name : attribute.Description;
        }

        /// <summary>
        /// 字段说明：属性的 Description 特性，没有时为属性名
        /// </summary>
        public string GetFiledDescByName(Type type, string name)
        {
            PropertyInfo property = type.GetProperty(name);
            var attribute = property == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(property, typeof(DescriptionAttribute));
            return attribute == null ? name : attribute.Description;
        }

        #endregion

        #region 反射

        static Expression<Func<T, bool>> IdEquals<T>(int id)
        {
            ParameterExpression t = Expression.Parameter(typeof(T), "t");
            Expression property = Expression.Property(t, "ID");
            return Expression.Lambda<Func<T, bool>>(Expression.Equal(property, Expression.Constant(Convert.ChangeType(id, property.Type), property.Type)), t);
        }

        static int GetId(object entity)
        {
            object value = GetValue(entity, "ID");
            return value == null ? 0 : Convert.ToInt32(value);
        }

        static object GetValue(object obj, string name)
        {
            PropertyInfo property = obj.GetType().GetProperty(name);
            return property == null ? null : property.GetValue(obj, null);
        }

        static void SetValue(object obj, string name, object value)
        {
            PropertyInfo property = obj.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            property.SetValue(obj, value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type), null);
        }

        static T CopyTo<T>(object source) where T : new()
        {
            T target = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                PropertyInfo from = source.GetType().GetProperty(property.Name);
                if (from != null && property.CanWrite && property.PropertyType.IsAssignableFrom(from.PropertyType))
                    property.SetValue(target, from.GetValue(source, null), null);
            }
            return target;
        }

        #endregion
    }
}
