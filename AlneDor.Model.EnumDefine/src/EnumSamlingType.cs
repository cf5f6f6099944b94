namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 采样类型
    /// </summary>
    public enum EnumSamlingType
    {

    }
}
