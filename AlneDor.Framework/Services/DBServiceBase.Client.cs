using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using AlneDor.Model;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 客户端通用数据调用（IDBClientBase）在服务端的实现
    /// </summary>
    public partial class DBServiceBase : IDBClientBase
    {
        T IDBClientBase.GetModelByID<T>(int id) => GetModelByID<T>(id);

        List<T> IDBClientBase.GetList<T>(string where, params object[] args) => GetList<T>(where, args);

        T IDBClientBase.Get<T>(string where, params object[] args) => Get<T>(where, args);

        bool IDBClientBase.IsExist<T>(string where, params object[] args) => dataRepository.GetQueryable<T>().Any(where, args);

        List<T> IDBClientBase.GetAllList<T>() => GetAllList<T>();

        /// <summary>
        /// 字段的最大值，如 "t=>t.SequenceNo"；没有记录时为 0
        /// </summary>
        int IDBClientBase.GetMaxField<T>(string fieldLambda, params string[] namespaces)
        {
            return dataRepository.GetQueryable<T>().Select(fieldLambda).ToDynamicList()
                .Where(v => v != null).Select(v => Convert.ToInt32(v)).DefaultIfEmpty(0).Max();
        }

        int IDBClientBase.DeleteModelByID<T>(int id) => DeleteModelByID<T>(id);

        int IDBClientBase.Delete<T>(string lambda, params string[] namespaces) => Delete<T>(lambda, namespaces);

        bool IDBClientBase.Delete<T>(List<T> list, bool isTran) => Delete<T>(list, isTran) == list.Count;

        int IDBClientBase.Add<T>(T entity) => Add(entity);

        bool IDBClientBase.Add<T>(List<T> list, bool isTran) => Add<T>(list, isTran) == list.Count;

        bool IDBClientBase.Update<T>(T entity) => Update(entity) > 0;

        bool IDBClientBase.Update<T>(List<T> list, bool isTran)
        {
            int count = 0;
            Run(isTran, () => count = Update(list));
            return count == list.Count;
        }

        bool IDBClientBase.Save<T>(List<T> list, bool isTran) => Save<T>(list, isTran) == list.Count;

        int IDBClientBase.SaveChild<TParent, TChild>(TParent parent, List<TChild> children, string relationKey, bool isTran)
            => SaveChild<TParent, TChild>(parent, children, relationKey, isTran);
    }
}
