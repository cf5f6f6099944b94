using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 文件下载返回值
    /// </summary>
    [Serializable]
    public class ReturnDownloadResponse
    {
        public bool IsComplete { get; set; }

        public byte[] ReadBuffer { get; set; }

        public int ReadNumber { get; set; }

        public long BytesReceived { get; set; }

        public long TotalBytesToReceive { get; set; }
    }
}
