namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 治疗项目类型
    /// </summary>
    public enum EnumTreatmentItemsType
    {
        /// <summary>
        /// 其他
        /// </summary>
        Other = 1
    }
}
