using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 传输参数
    /// </summary>
    [Serializable]
    public class PMTransmit
    {
        public int OuHosinfoID { get; set; }

        public int PatID { get; set; }

        public string CardNo { get; set; }

        public string MzRegNo { get; set; }
    }
}
