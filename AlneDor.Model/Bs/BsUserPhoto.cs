using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户照片
    /// </summary>
    [Serializable]
    public class BsUserPhoto : BaseModel
    {
        /// <summary>
        /// 简介
        /// </summary>
        public string Introduce { get; set; }

        /// <summary>
        /// 图片标本
        /// </summary>
        public byte[] PictureSource { get; set; }

        /// <summary>
        /// 专长
        /// </summary>
        public string Specialty { get; set; }

        /// <summary>
        /// 用户
        /// </summary>
        public int UserID { get; set; }
    }
}
