namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 住院状态
   /// </summary>
    public enum EnumInStatus
    {
        //入院登记
        WaitForHospital=1,
        //入院病区确认
        InHospital=2,
        //离院登记
        LeaveHospital=3,
        //离院病区确认
        Leave=4,
        //等待离院登记
        WaitForLeaveHospital=5
    }
}
