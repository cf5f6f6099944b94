using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 定时消息临时数据
    /// </summary>
    [Serializable]
    public class TempTimingMessage : BaseModel
    {
        public bool IsSelectSend { get; set; }

        public TimingMessage TimingMessage { get; set; } = new TimingMessage();
    }
}
