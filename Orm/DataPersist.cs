using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AlneDor.Framework.Services;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace Orm
{
    /// <summary>
    /// 持久化服务的实现：按连接键（或连接信息）找到数据库上下文，经 ELinq 存取。
    /// ServiceTaker.GetService&lt;IDataPersist&gt;(key) 调用 (string key) 构造函数。
    /// </summary>
    public class DataPersist : IDataPersist
    {
        static readonly ConcurrentDictionary<string, BaseDbContext> contexts = new ConcurrentDictionary<string, BaseDbContext>();
        static readonly MethodInfo insertMethod = typeof(DataPersist).GetMethod("InsertEntity", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly MethodInfo updateMethod = typeof(DataPersist).GetMethod("UpdateEntity", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly MethodInfo deleteMethod = typeof(DataPersist).GetMethod("DeleteEntity", BindingFlags.NonPublic | BindingFlags.Static);

        readonly BaseDbContext context;

        public DataPersist(string key) : this(DbProviderInfo.FromConfig(key))
        {
        }

        public DataPersist(DbProviderInfo info)
        {
            context = contexts.GetOrAdd(info.DbContextName + "|" + info.ConnectionString, k => CreateContext(info));
        }

        static BaseDbContext CreateContext(DbProviderInfo info)
        {
            if (string.IsNullOrEmpty(info.ContextType))
                return new BaseDbContext(info.ProviderName, info.ConnectionString);
            Type type = string.IsNullOrEmpty(info.ContextAssembly)
                ? Type.GetType(info.ContextType, true)
                : Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, info.ContextAssembly)).GetType(info.ContextType, true);
            return (BaseDbContext)Activator.CreateInstance(type, info.ProviderName, info.ConnectionString);
        }

        Session Session
        {
            get { return Session.For(context); }
        }

        public IQueryable<T> GetQueryable<T>() where T : class
        {
            return Session.Current.GetTable<T>();
        }

        public T GetSingle<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return GetQueryable<T>().Where(predicate).FirstOrDefault();
        }

        public T GetSingle<T>(DataFilter filter, Expression<Func<T, bool>> predicate) where T : class
        {
            return GetSingle(predicate);
        }

        public object Save(object entity)
        {
            return Invoke(insertMethod, entity);
        }

        public object Add(object entity)
        {
            return Invoke(insertMethod, entity);
        }

        public int Update(object entity)
        {
            return Convert.ToInt32(Invoke(updateMethod, entity));
        }

        public void SaveOrUpdate(object entity)
        {
            PropertyInfo id = entity.GetType().GetProperty("ID");
            if (id != null && Convert.ToInt64(id.GetValue(entity, null)) == 0)
                Add(entity);
            else
                Update(entity);
        }

        public void Delete(object entity)
        {
            Invoke(deleteMethod, entity);
        }

        public int ExecuteSql(string sql)
        {
            return SqlHelper.ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// 执行存储过程调用，如 "uspX(1, 2)"；已是 call 或 begin 开头的语句原样执行
        /// </summary>
        public int ExecuteStoreProcedure(string procedure)
        {
            string text = procedure.TrimStart();
            bool whole = text.StartsWith("call ", StringComparison.OrdinalIgnoreCase) || text.StartsWith("begin", StringComparison.OrdinalIgnoreCase);
            return SqlHelper.ExecuteNonQuery(whole ? procedure : "call " + procedure, null);
        }

        public ISqlHelper SqlHelper
        {
            get { return new SqlHelper(Session); }
        }

        public void WorkUnitAct(Action action)
        {
            Session.Run(action, IsolationLevel.Unspecified);
        }

        public void WorkUnitAct(Action action, IsolationLevel isolationLevel)
        {
            Session.Run(action, isolationLevel);
        }

        object Invoke(MethodInfo method, object entity)
        {
            try
            {
                // 查询结果类（Model.Custom 中派生自表实体的类，如载入的 UspOuRecipeDtl）按其表实体存
                Type type = entity.GetType();
                while (type.Namespace == "AlneDor.Model.Custom" && type.BaseType != null && type.BaseType != typeof(object) && type.BaseType.Name != "BaseModel")
                    type = type.BaseType;
                return method.MakeGenericMethod(type).Invoke(null, new object[] { Session.Current, entity });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// 新增：自增主键为 0 时由数据库生成并写回实体，返回主键
        /// </summary>
        static object InsertEntity<T>(IDataContext db, T entity) where T : class
        {
            ColumnDescriptor identity = db.MappingSchema.GetEntityDescriptor(typeof(T)).Columns.FirstOrDefault(c => c.IsIdentity);
            if (identity == null)
            {
                db.Insert(entity);
                return null;
            }
            PropertyInfo property = (PropertyInfo)identity.MemberInfo;
            object current = property.GetValue(entity, null);
            if (current != null && Convert.ToInt64(current) != 0)
            {
                db.BulkCopy(new BulkCopyOptions { KeepIdentity = true }, new[] { entity });
                return current;
            }
            object id = Convert.ChangeType(db.InsertWithIdentity(entity), Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            property.SetValue(entity, id, null);
            return id;
        }

        static object UpdateEntity<T>(IDataContext db, T entity) where T : class
        {
            return db.Update(entity);
        }

        static object DeleteEntity<T>(IDataContext db, T entity) where T : class
        {
            return db.Delete(entity);
        }
    }
}
