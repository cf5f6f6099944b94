namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 医嘱类型
    /// </summary>
    public enum EnumAdviceType
    {
        //医嘱/处方
       DoctorAdvice=1,
        //附加费用
       AttachFee=2
    }
}
