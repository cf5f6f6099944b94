namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 是否
    /// </summary>
    public enum EnumYesAndNo
    {

    }
}
