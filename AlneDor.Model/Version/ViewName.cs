using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 视图名称
    /// </summary>
    [Serializable]
    public class ViewName : BaseModel
    {
        public string Name { get; set; }

        public string OrderBy { get; set; }
    }
}
