namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 火候
    /// </summary>
    public enum EnumFireType
    {

    }
}
