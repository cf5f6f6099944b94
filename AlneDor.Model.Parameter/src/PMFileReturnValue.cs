using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 文件上传返回值
    /// </summary>
    [Serializable]
    public class PMFileReturnValue
    {
        public List<FileInfoEx> FileList { get; set; } = new List<FileInfoEx>();
    }
}
