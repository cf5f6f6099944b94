using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 库存报警参数
    /// </summary>
    [Serializable]
    public class PMStockAlarm
    {
        public int HouseId { get; set; }

        public int GroupId { get; set; }

        public int ItemId { get; set; }

        public bool OnlyShowAlarmed { get; set; }
    }
}
