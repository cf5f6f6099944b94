using System;
using System.Collections.Generic;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 牙位的处理
    /// </summary>
    public static partial class ToothsHelper
    {
        /// <summary>
        /// 把牙位（如 "11"、"21"）按十字牙位图分到四个象限：11-18 左上（ToothPositionLT）、21-28 右上（ToothPositionRT）、
        /// 41-48 左下（ToothPositionLB）、31-38 右下（ToothPositionRB）；牙位排序后依次写入，每个后跟两个空格，其它值不计
        /// </summary>
        public static Dictionary<string, string> ParseCrossTooth(List<string> toothPositions)
        {
            Dictionary<string, string> result = new Dictionary<string, string>
            {
                { "ToothPositionLT", string.Empty },
                { "ToothPositionRT", string.Empty },
                { "ToothPositionLB", string.Empty },
                { "ToothPositionRB", string.Empty }
            };
            string[] positions = toothPositions.ToArray();
            Array.Sort(positions, StringComparer.Ordinal);
            foreach (string position in positions)
            {
                if (position.Length != 2 || position[1] < '1' || position[1] > '8')
                    continue;
                switch (position[0])
                {
                    case '1': result["ToothPositionLT"] += position + "  "; break;
                    case '2': result["ToothPositionRT"] += position + "  "; break;
                    case '4': result["ToothPositionLB"] += position + "  "; break;
                    case '3': result["ToothPositionRB"] += position + "  "; break;
                }
            }
            return result;
        }
    }
}
