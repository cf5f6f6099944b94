using System;
using System.Collections.Generic;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 对象转换服务：按属性名复制、合并（可加别名属性）、取值与赋值
    /// </summary>
    public interface IEmitService
    {
        /// <summary>
        /// 按 key 把 dataObj 的 dataNeed 属性（可用别名）合并到 target 的每一项
        /// </summary>
        List<object> Merge<M, N>(List<M> target, List<N> dataObj, string[] dataNeed, string[] alias, Func<M, string> selectTarget, Func<N, string> selectData, bool add) where M : class where N : class;

        object Merge<M, N>(M target, N dataObj, string[] dataNeed, string[] alias, bool add) where M : class where N : class;

        /// <summary>
        /// 转为 M 的列表：同名属性被赋值
        /// </summary>
        List<M> ConvertTo<N, M>(List<N> list) where N : class where M : class;

        M ConvertTo<N, M>(N entity) where N : class where M : class;

        /// <summary>
        /// 给 original 属性加上 alias 名的属性
        /// </summary>
        List<object> Alias<N>(List<N> list, string[] original, string[] alias) where N : class;

        void SetPropertyValue(object classInstance, string propertyName, object propertSetValue);

        object GetPropertyValue(object classInstance, string propertyName);

        bool HasProperty(object target, string propertyName);
    }
}
