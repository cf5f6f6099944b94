using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科病例内容
    /// </summary>
    [Serializable]
    public class ToothCaseContent : BaseModel
    {
        public string Name { get; set; }

        public int OrderBy { get; set; }

        public int ParentId { get; set; }

        public string PyCode { get; set; }

        public int TypeID { get; set; }

        public string WbCode { get; set; }
    }
}
