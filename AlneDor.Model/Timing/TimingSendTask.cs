using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 定时发送任务
    /// </summary>
    [Serializable]
    public class TimingSendTask : BaseModel
    {
        public DateTime CreateDate { get; set; }

        public int CreatId { get; set; }

        public int CreatOperID { get; set; }

        public string MessageContent { get; set; }

        public string MsgError { get; set; }

        public string Name { get; set; }

        public DateTime SendTime { get; set; }

        public int TaskState { get; set; }

        public int TaskType { get; set; }
    }
}
