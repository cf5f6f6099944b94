namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 医嘱列表自定义显示类型
   /// </summary>
    public enum EnumAdviceGridCustomStyle
    {
        /// <summary>
        /// Values are powers of two so styles can be combined as bit flags; zero means no custom
        /// style.
        /// </summary>
        Default=0,
        /// <summary>
        /// 当天医嘱
        /// </summary>
        TodayAdvic = 1,
         /// <summary>
        /// 停止医嘱
        ///1停医嘱生效、1医嘱未执行、未打印 保留医嘱不存在模块
        /// </summary>
        CancelAdvice=2 ,
        /// <summary>
        /// 医保
        /// 已收费
        /// </summary>
        HasPayedAvice=4,
        /// <summary>
        /// 其他费用医嘱
        /// </summary>
        OtherFeeAdvice=8,
        /// <summary>
        /// 已申领的药品
        /// </summary>
        AppliedDrug=16
    }
}
