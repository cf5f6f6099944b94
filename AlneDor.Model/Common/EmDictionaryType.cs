namespace AlneDor.Model
{
    /// <summary>
    /// 字典类型
    /// </summary>
    public enum EmDictionaryType
    {
        /// <summary>
        /// 门诊库存RuleResolver
        /// </summary>
        OuStoreRuleResolver = 1
    }
}
