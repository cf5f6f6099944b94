namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 药房业务类型
    /// </summary>
    public enum EnumRmActType
    {

    }
}
