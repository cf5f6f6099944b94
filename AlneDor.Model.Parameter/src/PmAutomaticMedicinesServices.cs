using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 自动发药服务参数
    /// </summary>
    [Serializable]
    public class PmAutomaticMedicinesServices
    {
        public decimal DefOpQty { get; set; }

        public int SalesPropFlag { get; set; }

        public decimal MinUnitPrice { get; set; }
    }
}
