namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 单据操作类型
    /// </summary>
    public enum EnumBillOperatorType
    {
        /// <summary>
        /// Operato添加
        /// </summary>
        OperatoAdd = 1,
        /// <summary>
        /// Operato删除
        /// </summary>
        OperatoDelete = 2,
        /// <summary>
        /// Operato修改
        /// </summary>
        OperatoModify = 3
    }
}
