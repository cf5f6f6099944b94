/********************************************************
 * 单据号生成服务
 * ******************************************************/ 

using System;
using AlneDor.Framework.Model;
using System.Configuration;

namespace AlneDor.BillCodeService
{
    /// <summary>
    /// Public entry point for bill numbers; RefreshConfig drops the cached config so it is read
    /// again.
    /// </summary>
    public class NumService : AlneDor.Framework.Services.ICodeService
    {
       

        public void RefreshConfig()
        {
            BillCodeGenerator.Reresh();
        }

        public long Next(string configCode)
        {
            return Next(configCode, "");
        }

        public long Next(string configCode, string cust)
        {
            // MachineId is read from the appSettings section; a missing value is null and is later
            // skipped.
            string machineId = ConfigurationManager.AppSettings["MachineId"];
            return Next(configCode, cust, machineId);
        }

        public long Next(string configCode, string cust, string machineId)
        {
            // A non-empty cust or machine id must parse as int, or an exception is thrown; the
            // parsed values are not used further.
            if (string.IsNullOrWhiteSpace(configCode)) return 0;
            int num1 = -1, num2 = -1;
            if (!string.IsNullOrWhiteSpace(cust))
            {
               if (!int.TryParse(cust, out num1)) throw new Exception("invalid cust no");
            }

            if (!string.IsNullOrWhiteSpace(machineId))
            {
                if (!int.TryParse(machineId, out num2)) throw new Exception("invalid machine id");
            }


            // The code must be purely numeric to become a long; letters, separators, or the "0"
            // returned for an unknown config all give 0.
            string code = NextCode(configCode, cust, machineId);
            long count = 0;
            long.TryParse(code, out count);
            return count;
    }

        public string NextCode(string configCode)
        {
            return NextCode(configCode, "");
        }

        public string NextCode(string configCode, string cust)
        {
            string machineId = ConfigurationManager.AppSettings["MachineId"];
            return NextCode(configCode, cust, machineId);
        }

        public string NextCode(string configCode, string cust, string machineId)
        {
            if (string.IsNullOrWhiteSpace(configCode)) return "0";

            string code = BillCodeGenerator.GenerateNo(configCode, cust, machineId);

            return code;                
        }
    }
   
    /// <summary>
    /// Chooses which calendar field marks a new batch period in SeqGenerator.
    /// </summary>
    public enum Req
    {
        Day = 0,
        Hour = 1,
        Minute = 2
    }
}
