namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 年龄单位
    /// </summary>
   public enum EnumAgeUnit
    {
       /// <summary>
       /// 年
       /// </summary>
       Year=1,
       /// <summary>
       /// 月
       /// </summary>
       Month=2
    }
}
