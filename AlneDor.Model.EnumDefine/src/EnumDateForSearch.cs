namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 时间枚举 查询用
   /// </summary>
    public enum EnumDateForSearch
    {
        /// <summary>
        /// Here 0 means both days, unlike EnumDateApplyDrug where 0 is Today alone.
        /// </summary>
        TodayAndTomorrow = 0,
        Today=1,
        Tomorrow = 2
        

    }
}
