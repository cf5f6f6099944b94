/*
 * Exposes the EmitHelper operations as the public IEmitService implementation; every method passes
 * its arguments straight through and returns the helper's result unchanged.
 */
using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;

namespace AlneDor.EmitService
{
    public class EmitService : IEmitService
    {
        /// <summary>
        /// target或dataObj为null,返回null
        /// </summary>
        /// <param name="target">目标集合</param>
        /// <param name="dataObj">数据集合</param>
        /// <param name="dataNeed">复制的属性数组</param>
        /// <param name="alias">别名 长度等于属性数组长度</param>
        /// <param name="selectTarget">目标属性表达式</param>
        public List<object> Merge<M, N>(List<M> target, List<N> dataObj, string[] dataNeed, string[] alias, Func<M,string> selectTarget, Func<N,string> selectData,bool add) where M : class where N : class
        {
            // Null target or dataObj gives null; unmatched targets come back converted to the new
            // type, and matched ones merged.
            return EmitHelper.Merge(target, dataObj, dataNeed, alias,selectTarget,selectData, add);
        }
        public object Merge<M, N>(M target, N dataObj, string[] dataNeed, string[] alias, bool add) where M : class where N : class
        {
            // A null newType makes the helper build or look up the new type from the runtime types
            // of both objects when add is true.
            return EmitHelper.Merge(target, dataObj, dataNeed, alias,add,null);
        }

        public List<M> ConvertTo<N, M>(List<N> list) where N : class where M : class
        {
            return EmitHelper.ConvertTo<N, M>(list);
        }
        public M ConvertTo<N, M>(N entity) where N : class where M : class
        {
            return EmitHelper.ConvertTo<N, M>(entity);
        }
        /// <summary>
        /// Returns null for a null or empty list, and throws when the two name arrays differ in
        /// length.
        /// </summary>
        public List<object> Alias<N>(List<N> list, string[] original, string[] alias) where N : class
        {
            return EmitHelper.Alias<N>(list, original, alias);
        }
        public void SetPropertyValue(object classInstance, string propertyName, object propertSetValue)
        {
            EmitHelper.SetPropertyValue(classInstance, propertyName, propertSetValue);
        }
        public object GetPropertyValue(object classInstance, string propertyName)
        {
              return EmitHelper.GetPropertyValue(classInstance, propertyName);
        }
        /// <summary>
        /// 判断对象是不是有属性
        /// </summary>
        public bool HasProperty(object target, string propertyName)
        {
            return EmitHelper.HasProperty(target, propertyName);
        }
    }
}
