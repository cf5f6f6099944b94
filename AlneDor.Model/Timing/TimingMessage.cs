using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 定时消息
    /// </summary>
    [Serializable]
    public class TimingMessage : BaseModel
    {
        public string MessageContent { get; set; }

        public string Mobile { get; set; }

        public string MsgError { get; set; }

        public int PatID { get; set; }

        public int SendNum { get; set; }

        public int SendState { get; set; }

        public DateTime SendTime { get; set; }

        public string Sex { get; set; }

        public int TaskID { get; set; }

        public string Address { get; set; }

        public DateTime CreateDate { get; set; }

        public string PatientName { get; set; }
    }
}
