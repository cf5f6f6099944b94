using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 处方模板
    /// </summary>
    [Serializable]
    public class TmpRecipeEmr : BaseModel
    {
        public string GroupMain { get; set; }

        public string GroupSub { get; set; }

        public bool IsActive { get; set; }

        public int LsOpenType { get; set; }

        public string RecipeName { get; set; }

        public string TMPName { get; set; }

        public string Type { get; set; }

        public string XdRpGroupSubName { get; set; }

        public int LsRepType { get; set; }

        /// <summary>
        /// 科室（开嘱界面按科室列出处方模板）
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 建立人（个人模板）
        /// </summary>
        public int MemoOperID { get; set; }
    }
}
