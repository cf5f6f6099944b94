using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 博客评论查询结果
    /// </summary>
    [Serializable]
    public class UspBlogCommentInfoQry : BaseModel
    {
        public int BlogId { get; set; }
        public List<UspBlogCommentInfoQry> ChirldComments { get; set; }
        public string Content { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime OperTime { get; set; }
        public int SeedId { get; set; }
        public string UserCode { get; set; }
    }
}
