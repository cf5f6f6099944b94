using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊所药房窗口
    /// </summary>
    [Serializable]
    public class BsLocationRoomWindow : BaseModel
    {
    }
}
