using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 回收站项目
    /// </summary>
    [Serializable]
    public class UspRecycleItem : BaseModel
    {
        public DateTime delectTime { get; set; }
        public BaseModel ModelItem { get; set; }
        public int StatusValue { get; set; }
        public string TableType { get; set; }
    }
}
