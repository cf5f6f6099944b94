namespace AlneDor.Services.Common.BaseDefine
{
    /// <summary>
    /// 基础控件配置（BaseControl.xml 中的一项）
    /// </summary>
    class BaseControlConfig
    {
        public string Key { get; set; }

        public string Field { get; set; }

        public string StoredProcedure { get; set; }

        public string OrderByExpression { get; set; }

        public string WhereCondition { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// 字符串扩展
    /// </summary>
    static class StringExtension
    {
        /// <summary>
        /// 不分大小写比较
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
