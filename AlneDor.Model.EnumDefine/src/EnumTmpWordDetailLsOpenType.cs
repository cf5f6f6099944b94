namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 模板打开方式
    /// </summary>
    public enum EnumTmpWordDetailLsOpenType
    {

    }
}
