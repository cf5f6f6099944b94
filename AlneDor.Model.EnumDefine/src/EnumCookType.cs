namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 煎法
    /// </summary>
    public enum EnumCookType
    {

    }
}
