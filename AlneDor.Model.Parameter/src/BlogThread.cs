using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 博客回复
    /// </summary>
    [Serializable]
    public class BlogThread
    {
        /// <summary>
        /// 博客
        /// </summary>
        public int BlogId { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 主键
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 楼层
        /// </summary>
        public int SeedId { get; set; }

        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserCode { get; set; }
    }
}
