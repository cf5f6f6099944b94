using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Client.Base
{
    public static partial class ToothsHelper
    {
        /// <summary>
        /// 由病历（ToothCaseHistory）做病历报告的牙位明细：每份病历的检查、X 线、诊断、治疗经过、治疗方案各一行
        /// （内容为空的不出），牙位取病历的 ToothPosition（逗号分隔的牙位号）按十字牙位图分到四个象限，
        /// 写法同服务端由牙位记录做的明细（恒牙写位次数字，乳牙 51-85 写罗马数字）；最后一份病历的医嘱另作一行，不带牙位
        /// </summary>
        public static List<RptToothPosition> MakeRptToothSubData(List<ToothCaseHistory> lstToothCaseHistory)
        {
            List<RptToothPosition> result = new List<RptToothPosition>();
            if (lstToothCaseHistory == null || lstToothCaseHistory.Count == 0) return result;
            foreach (ToothCaseHistory history in lstToothCaseHistory)
            {
                string[] teeth = (history.ToothPosition ?? string.Empty).Split(new[] { ',', '，', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                AddToothRow(result, teeth, history.CheckCT, EnumRecordType.Check.ToString());
                AddToothRow(result, teeth, history.CheckCTXRay, EnumRecordType.XRay.ToString());
                AddToothRow(result, teeth, history.Diagnosis, EnumRecordType.Diagnose.ToString());
                AddToothRow(result, teeth, history.TreatmentProcess, EnumRecordType.Coures.ToString());
                AddToothRow(result, teeth, history.TreatmentPlan, "治疗方案");
            }
            string advice = lstToothCaseHistory[lstToothCaseHistory.Count - 1].AdviceNotice;
            if (!string.IsNullOrWhiteSpace(advice))
                result.Add(new RptToothPosition { Content = advice, Source = EnumRecordType.AdviceNotice.ToString(), IsClearTooths = true });
            return result;
        }

        private static void AddToothRow(List<RptToothPosition> result, string[] teeth, string content, string source)
        {
            if (string.IsNullOrWhiteSpace(content)) return;
            RptToothPosition row = new RptToothPosition
            {
                Content = content,
                Source = source,
                ToothPositionLT = Quadrant(teeth, '1', '5'),
                ToothPositionRT = Quadrant(teeth, '2', '6'),
                ToothPositionRB = Quadrant(teeth, '3', '7'),
                ToothPositionLB = Quadrant(teeth, '4', '8')
            };
            row.IsClearTooths = row.ToothPositionLT == "" && row.ToothPositionRT == "" && row.ToothPositionRB == "" && row.ToothPositionLB == "";
            result.Add(row);
        }

        /// <summary>
        /// 一个象限的牙位：恒牙（首位 permanent）取位次数字连写，有乳牙（首位 primary，位次 1-5）时位次写罗马数字、逗号分隔
        /// </summary>
        private static string Quadrant(string[] teeth, char permanent, char primary)
        {
            string[] roman = { "I", "II", "III", "IV", "V", "VI" };
            List<string> digits = new List<string>();
            bool isRoman = false;
            foreach (string tooth in teeth)
            {
                if (tooth.Length != 2 || tooth[1] < '1' || tooth[1] > '8') continue;
                if (tooth[0] == permanent)
                    digits.Add(tooth.Substring(1));
                else if (tooth[0] == primary && tooth[1] <= '6')
                {
                    digits.Add(roman[tooth[1] - '1']);
                    isRoman = true;
                }
            }
            return isRoman ? string.Join(",", digits.OrderBy(t => t)) : string.Join("", digits.OrderBy(t => t));
        }
    }
}
