using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 体检项目记录参数
    /// </summary>
    [Serializable]
    public class PMTjItemRecords
    {
        /// <summary>
        /// 一次就诊的体检项目记录
        /// </summary>
        public List<TjItemRecord> TjItemRecords { get; set; }
    }
}
