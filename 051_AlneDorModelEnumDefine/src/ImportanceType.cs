namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 重要程度（器械维修登记，按类型全名读取；0为未选）
    /// </summary>
    public enum ImportanceType
    {
        /// <summary>
        /// Same values as EnumLsImportantLevel.
        /// </summary>
        重要=1,
        次要=2,
        可选=3
    }
}
