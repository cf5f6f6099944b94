using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检指引打印
    /// </summary>
    [Serializable]
    public class PrintGuideTips : BaseModel
    {
        public string GuideTips { get; set; }

        public string TJItemName { get; set; }

        public string TJLocationName { get; set; }

        public int OrderBy { get; set; }
    }
}
