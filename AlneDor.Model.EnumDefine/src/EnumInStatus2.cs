/*
 * Repeats the EnumInStatus names and values 1 to 5 and adds LeaveHospitalAuth as 6.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInStatus2
    {
        //入院登记
        WaitForHospital = 1,
        //入院病区确认
        InHospital = 2,
        //离院登记
        LeaveHospital = 3,
        /// <summary>
        /// Leave stays at 4, matching EnumInStatus.Leave.
        /// </summary>
        Leave = 4,
        //等待离院登记
        WaitForLeaveHospital = 5,
        //离院病区确认
        LeaveHospitalAuth = 6
    }
}
