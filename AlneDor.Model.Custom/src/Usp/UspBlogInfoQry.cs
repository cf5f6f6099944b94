using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 博客内容查询结果
    /// </summary>
    [Serializable]
    public class UspBlogInfoQry : BaseModel
    {
        public string BlogContent { get; set; }
        public DateTime BlogDate { get; set; }
        public string BlogEllipsisContent { get; set; }
        public string BlogTitle { get; set; }
    }
}
