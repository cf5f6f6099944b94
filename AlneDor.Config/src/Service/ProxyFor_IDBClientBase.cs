using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;
using AlneDor.Model;
using WebBridgeEndpoint;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 通用数据调用 IDBClientBase 的代理：每次调用连同接口名、方法名与泛型参数经桥发到服务端
    /// </summary>
    public class ProxyFor_IDBClientBase : ProxyBase, IDBClientBase
    {
        public T GetModelByID<T>(int id) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(id);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (T)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "GetModelByID<T>", paramList, methodNames, GetOneUrl());
        }

        public List<T> GetList<T>(string where, params object[] args) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(where);
            paramList.Add(args);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (List<T>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "GetList<T>", paramList, methodNames, GetOneUrl());
        }

        public T Get<T>(string where, params object[] args) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(where);
            paramList.Add(args);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (T)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Get<T>", paramList, methodNames, GetOneUrl());
        }

        public bool IsExist<T>(string where, params object[] args) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(where);
            paramList.Add(args);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "IsExist<T>", paramList, methodNames, GetOneUrl());
        }

        public List<T> GetAllList<T>() where T : BaseModel, new()
        {
            var paramList = new List<object>();
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (List<T>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "GetAllList<T>", paramList, methodNames, GetOneUrl());
        }

        public DateTime GetServerTime()
        {
            var paramList = new List<object>();
            string[] methodNames = null;
            return (DateTime)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "GetServerTime", paramList, methodNames, GetOneUrl());
        }

        public int GetMaxField<T>(string fieldLambda, params string[] namespaces) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(fieldLambda);
            paramList.Add(namespaces);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "GetMaxField<T>", paramList, methodNames, GetOneUrl());
        }

        public int DeleteModelByID<T>(int id) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(id);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "DeleteModelByID<T>", paramList, methodNames, GetOneUrl());
        }

        public int Delete<T>(string lambda, params string[] namespaces) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(lambda);
            paramList.Add(namespaces);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Delete<T>", paramList, methodNames, GetOneUrl());
        }

        public bool Delete<T>(List<T> list, bool isTran) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(list);
            paramList.Add(isTran);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Delete<T>", paramList, methodNames, GetOneUrl());
        }

        public int Add<T>(T entity) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(entity);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Add<T>", paramList, methodNames, GetOneUrl());
        }

        public bool Add<T>(List<T> list, bool isTran) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(list);
            paramList.Add(isTran);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Add<T>", paramList, methodNames, GetOneUrl());
        }

        public bool Update<T>(T entity) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(entity);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Update<T>", paramList, methodNames, GetOneUrl());
        }

        public bool Update<T>(List<T> list, bool isTran) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(list);
            paramList.Add(isTran);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Update<T>", paramList, methodNames, GetOneUrl());
        }

        public bool Save<T>(List<T> list, bool isTran) where T : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(list);
            paramList.Add(isTran);
            string[] methodNames = new string[] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "Save<T>", paramList, methodNames, GetOneUrl());
        }

        public int SaveChild<TParent, TChild>(TParent parent, List<TChild> children, string relationKey, bool isTran) where TParent : BaseModel, new() where TChild : BaseModel, new()
        {
            var paramList = new List<object>();
            paramList.Add(parent);
            paramList.Add(children);
            paramList.Add(relationKey);
            paramList.Add(isTran);
            string[] methodNames = new string[] { typeof(TParent).AssemblyQualifiedName, typeof(TChild).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.Framework.Services.IDBClientBase", "SaveChild<TParent, TChild>", paramList, methodNames, GetOneUrl());
        }
    }
}
