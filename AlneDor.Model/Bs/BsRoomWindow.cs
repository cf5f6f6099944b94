using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房窗口
    /// </summary>
    [Serializable]
    public class BsRoomWindow : BaseModel
    {
    }
}
