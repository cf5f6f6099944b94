using System;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 枚举帮助
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 按名称或数值文本取枚举项；为空时取默认项
        /// </summary>
        public static T GetEnumItem<T>(string value)
        {
            if (string.IsNullOrEmpty(value))
                return default(T);
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
