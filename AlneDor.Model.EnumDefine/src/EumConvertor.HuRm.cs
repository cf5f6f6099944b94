using System;
using System.Collections.Generic;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 枚举转换：库存用（按枚举类型全名取值与名称列表）
    /// </summary>
    public static partial class EumConvertor
    {
        /// <summary>
        /// 枚举的各值（整数）与名称，按定义次序；找不到类型时为空列表
        /// </summary>
        /// <param name="enumTypeName">枚举类型全名，如 AlneDor.Model.EnumDefine.EnumHuActTypeName</param>
        public static List<KeyValuePair<int, string>> ConvertToKeyValueList(string enumTypeName)
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            Type type = typeof(EumConvertor).Assembly.GetType(enumTypeName);
            if (type == null || !type.IsEnum)
                return list;
            foreach (object value in Enum.GetValues(type))
            {
                list.Add(new KeyValuePair<int, string>(System.Convert.ToInt32(value), Enum.GetName(type, value)));
            }
            return list;
        }
    }
}
