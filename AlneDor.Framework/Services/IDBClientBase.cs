using System;
using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 客户端的通用数据调用（Config.Service.DBClientService 经桥调用，服务端由 DBServiceBase 实现）。
    /// 条件为字符串形式，如 "MzRegId = @0" 或 "t=>t.ID==5"
    /// </summary>
    public interface IDBClientBase
    {
        T GetModelByID<T>(int id) where T : BaseModel, new();

        List<T> GetList<T>(string where, params object[] args) where T : BaseModel, new();

        T Get<T>(string where, params object[] args) where T : BaseModel, new();

        bool IsExist<T>(string where, params object[] args) where T : BaseModel, new();

        List<T> GetAllList<T>() where T : BaseModel, new();

        DateTime GetServerTime();

        int GetMaxField<T>(string fieldLambda, params string[] namespaces) where T : BaseModel, new();

        int DeleteModelByID<T>(int id) where T : BaseModel, new();

        int Delete<T>(string lambda, params string[] namespaces) where T : BaseModel, new();

        bool Delete<T>(List<T> list, bool isTran) where T : BaseModel, new();

        int Add<T>(T entity) where T : BaseModel, new();

        bool Add<T>(List<T> list, bool isTran) where T : BaseModel, new();

        bool Update<T>(T entity) where T : BaseModel, new();

        bool Update<T>(List<T> list, bool isTran) where T : BaseModel, new();

        bool Save<T>(List<T> list, bool isTran) where T : BaseModel, new();

        int SaveChild<TParent, TChild>(TParent parent, List<TChild> children, string relationKey, bool isTran)
            where TParent : BaseModel, new()
            where TChild : BaseModel, new();
    }
}
