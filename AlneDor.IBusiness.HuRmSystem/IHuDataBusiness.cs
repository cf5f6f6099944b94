using System.Collections.Generic;

namespace AlneDor.IBusiness.HuRmSystem
{
    /// <summary>
    /// 医材数据业务接口
    /// </summary>
    public interface IHuDataBusiness
    {
        void DeleteHuCheck(int HuCheckId);
        void DeleteAFAttendanceRecord(int Month);
    }
}
