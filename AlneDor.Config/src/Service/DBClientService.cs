using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;
using AlneDor.Model;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 通用数据调用，经 IDBClientBase 的代理由服务端的 DBServiceBase 执行
    /// </summary>
    public static class DBClientService
    {
        static readonly IDBClientBase Proxy = new ProxyFor_IDBClientBase();

        #region 查询

        public static T GetModelByID<T>(int id) where T : BaseModel, new()
        {
            return Proxy.GetModelByID<T>(id);
        }

        /// <summary>
        /// 按条件取列表，如 GetList&lt;OuRecipeDtl&gt;("MzRegId = @0", id)
        /// </summary>
        public static List<T> GetList<T>(string where, params object[] args) where T : BaseModel, new()
        {
            return Proxy.GetList<T>(where, args);
        }

        /// <summary>
        /// 按条件取第一条
        /// </summary>
        public static T Get<T>(string where, params object[] args) where T : BaseModel, new()
        {
            return Proxy.Get<T>(where, args);
        }

        /// <summary>
        /// 是否存在符合条件的记录
        /// </summary>
        public static bool IsExist<T>(string where, params object[] args) where T : BaseModel, new()
        {
            return Proxy.IsExist<T>(where, args);
        }

        /// <summary>
        /// 不带条件：全部记录
        /// </summary>
        public static List<T> GetList<T>() where T : BaseModel, new()
        {
            return Proxy.GetAllList<T>();
        }

        public static List<T> GetAllList<T>() where T : BaseModel, new()
        {
            return Proxy.GetAllList<T>();
        }

        public static DateTime GetServerTime()
        {
            return Proxy.GetServerTime();
        }

        /// <summary>
        /// 字段的最大值，如 GetMaxField&lt;AFDailyExpenses&gt;("t=>t.SequenceNo", "AlneDor.Model")
        /// </summary>
        public static int GetMaxField<T>(string fieldLambda, params string[] namespaces) where T : BaseModel, new()
        {
            return Proxy.GetMaxField<T>(fieldLambda, namespaces);
        }

        /// <summary>
        /// 数据库直连只在服务端：客户端没有持久化服务
        /// </summary>
        public static IDataPersist DataRepository()
        {
            throw new NotSupportedException("客户端没有数据库直连，数据经服务调用");
        }

        #endregion

        #region 增删改

        /// <summary>
        /// 按ID删除，返回删除的条数
        /// </summary>
        public static int DeleteModelByID<T>(int id) where T : BaseModel, new()
        {
            return Proxy.DeleteModelByID<T>(id);
        }

        /// <summary>
        /// 按表达式删除，如 Delete&lt;HuCheckDtl&gt;("t=>t.BillId==5")
        /// </summary>
        public static int Delete<T>(string lambda, params string[] namespaces) where T : BaseModel, new()
        {
            return Proxy.Delete<T>(lambda, namespaces);
        }

        public static bool Delete<T>(List<T> list, bool isTran = false) where T : BaseModel, new()
        {
            return Proxy.Delete(list, isTran);
        }

        /// <summary>
        /// 新增，返回新主键
        /// </summary>
        public static int Add<T>(T entity) where T : BaseModel, new()
        {
            return Proxy.Add(entity);
        }

        public static bool Add<T>(List<T> list, bool isTran) where T : BaseModel, new()
        {
            return Proxy.Add(list, isTran);
        }

        public static bool Update<T>(T entity) where T : BaseModel, new()
        {
            return Proxy.Update(entity);
        }

        public static bool Update<T>(List<T> list, bool isTran) where T : BaseModel, new()
        {
            return Proxy.Update(list, isTran);
        }

        public static bool Save<T>(List<T> list, bool isTran = false) where T : BaseModel, new()
        {
            return Proxy.Save(list, isTran);
        }

        public static int SaveChild<TParent, TChild>(TParent parent, List<TChild> children, string relationKey, bool isTran = false)
            where TParent : BaseModel, new()
            where TChild : BaseModel, new()
        {
            return Proxy.SaveChild(parent, children, relationKey, isTran);
        }

        /// <summary>
        /// 依次执行 action 中的各次调用；每次调用在服务端各自提交，出错时异常抛给调用方
        /// </summary>
        public static void Commit(Action action)
        {
            action();
        }

        #endregion
    }
}
