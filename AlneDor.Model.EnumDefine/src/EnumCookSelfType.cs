namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 自煎类型
    /// </summary>
    public enum EnumCookSelfType
    {

    }
}
