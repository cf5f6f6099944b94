using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病历模板
    /// </summary>
    [Serializable]
    public class TmpEmr : BaseModel
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public int LocationId { get; set; }

        public int LsOpenType { get; set; }

        public string Name { get; set; }

        public int OperID { get; set; }

        public int OrderBy { get; set; }

        public int ParentID { get; set; }

        public string UseType { get; set; }
    }
}
