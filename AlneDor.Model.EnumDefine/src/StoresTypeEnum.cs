namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库存类型
    /// </summary>
    public enum StoresTypeEnum
    {
        /// <summary>
        /// 库房库存
        /// </summary>
        HuStores
    }
}
