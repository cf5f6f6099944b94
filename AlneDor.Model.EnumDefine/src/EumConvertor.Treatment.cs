using System;
using System.Collections.Generic;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 枚举转换：诊疗用
    /// </summary>
    public static partial class EumConvertor
    {
        /// <summary>
        /// 按枚举类型名（类型全名，或本命名空间中的类型名）取枚举项列表（ID 为值，Name、Code 为名称）；找不到类型时为空列表
        /// </summary>
        public static List<EnumStruct> GetEnumToList(string typeName)
        {
            List<EnumStruct> list = new List<EnumStruct>();
            Type type = typeof(EumConvertor).Assembly.GetType(typeName) ?? typeof(EumConvertor).Assembly.GetType(typeof(EumConvertor).Namespace + "." + typeName);
            if (type == null || !type.IsEnum)
                return list;
            foreach (object value in Enum.GetValues(type))
            {
                list.Add(new EnumStruct { ID = System.Convert.ToInt32(value), Name = Enum.GetName(type, value), Code = Enum.GetName(type, value) });
            }
            return list;
        }
    }
}
