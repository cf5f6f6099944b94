using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Utilities;
using Newtonsoft.Json;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 客户端常用方法：系统参数、本机配置、拼音五笔码、药品总量、病人缓存转换等
    /// </summary>
    public static class Utils
    {
        static readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        #region 系统参数（GblSetting）

        /// <summary>
        /// 系统参数值（首次读取后缓存），没有该参数时为空串
        /// </summary>
        public static string GetSystemSetting(string key)
        {
            lock (settings)
            {
                string value;
                if (!settings.TryGetValue(key, out value))
                {
                    value = ReadSetting(key);
                    settings[key] = value;
                }
                return value;
            }
        }

        /// <summary>
        /// 系统参数值（每次从服务读取），没有该参数时为空串
        /// </summary>
        public static string GetSystemSettingEx(string key)
        {
            return ReadSetting(key);
        }

        /// <summary>
        /// 重新读取缓存的系统参数
        /// </summary>
        public static void RefreshGblSetting(string key)
        {
            string value = ReadSetting(key);
            lock (settings)
                settings[key] = value;
        }

        private static string ReadSetting(string key)
        {
            GblSetting setting = Service.CommonServices.SelectByKeyNum(key).FirstOrDefault();
            return setting == null || setting.SetValue == null ? string.Empty : setting.SetValue;
        }

        #endregion

        #region 本机配置

        /// <summary>
        /// 读本机配置项
        /// </summary>
        public static string ReadLocalRegitFile(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 改本机配置项（appSettings），没有时新增
        /// </summary>
        public static void UpdateAppConfig(string key, string value)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
                config.AppSettings.Settings.Add(key, value);
            else
                config.AppSettings.Settings[key].Value = value;
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        #endregion

        #region 转换

        /// <summary>
        /// 拼音码或五笔码，最长maxLength位
        /// </summary>
        public static string GetWbPyString(string text, EnumInputWay inputWay, int maxLength)
        {
            string code = inputWay == EnumInputWay.Stroke || inputWay == EnumInputWay.wb
                ? PyWbHelper.SixBitWBCode(text)
                : PyWbHelper.SixBitPYCode(text);
            return code.Length > maxLength ? code.Substring(0, maxLength) : code;
        }

        /// <summary>
        /// 病人转为病人缓存（拼音码、五笔码按姓名，与保存病人的服务相同：刚保存的病人对象上没有服务生成的码）
        /// </summary>
        public static BsPatientCache BsPatientConvertToCache(BsPatient patient)
        {
            return new BsPatientCache
            {
                ID = patient.ID,
                BirthDate = patient.BirthDate,
                CardNo = patient.CardNo,
                IdCardNo = patient.IdCardNo,
                IsHideIllness = patient.IsHideIllness,
                Mobile = patient.MobileOrPhone,
                Name = patient.Name,
                Phone = patient.Phone,
                PyCode = PyWbHelper.SixBitPYCode(patient.Name ?? "").ToLower(),
                Sex = patient.Sex,
                WbCode = PyWbHelper.SixBitWBCode(patient.Name ?? "").ToLower()
            };
        }

        /// <summary>
        /// 病人转为病人缓存，带会员卡
        /// </summary>
        public static BsPatientCache BsPatientConvertToCache(BsPatient patient, int vipCardId, string vipLevelName, string vipCardNo)
        {
            BsPatientCache cache = BsPatientConvertToCache(patient);
            cache.VipCardID = vipCardId;
            cache.VipCardNo = vipCardNo;
            return cache;
        }

        /// <summary>
        /// 网络服务返回的XML内容取文本
        /// </summary>
        public static string ConvertToString(object xml)
        {
            if (xml == null)
                return string.Empty;
            if (xml is XmlNode[])
                return string.Concat(((XmlNode[])xml).Select(n => n.InnerText));
            if (xml is XmlNode)
                return ((XmlNode)xml).InnerText;
            return xml.ToString();
        }

        /// <summary>
        /// JSON数组转列表
        /// </summary>
        public static List<T> DeserializeJsonToList<T>(string json)
        {
            return JsonConvert.DeserializeObject<List<T>>(json);
        }

        /// <summary>
        /// GZip压缩
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// 两个对象的同名属性是否有不同的值
        /// </summary>
        public static bool InfoIsChange<T>(T last, T old)
        {
            return AlneDor.Utilities.Common.InfoIsChange(last, old);
        }

        #endregion

        #region 业务

        /// <summary>
        /// 时间所在的挂号时段：按时段名（上午、下午、晚上）对应，无对应时为第一个启用的时段
        /// </summary>
        public static int GetTimeSpanID(DateTime time)
        {
            string name = time.Hour < 12 ? "上午" : time.Hour < 18 ? "下午" : "晚";
            List<BsRegTimeSpan> spans = UtilsLocCache.GetCache<BsRegTimeSpan>(t => t.IsActive);
            BsRegTimeSpan span = spans.FirstOrDefault(t => t.Name != null && t.Name.Contains(name)) ?? spans.FirstOrDefault();
            return span == null ? 0 : span.ID;
        }

        /// <summary>
        /// 药品总量：每次用量×频次每日次数×天数，由用量单位换算为取药单位，向上取整
        /// </summary>
        public static double GetYpTotality(int itemId, int days, double dosage, int frequencyId, int unitDiagId, int unitTakeId, double totality)
        {
            BsFrequency frequency = UtilsLocCache.GetCacheByID<BsFrequency>(frequencyId);
            if (frequency == null || days <= 0 || dosage <= 0)
                return totality;
            double timesPerDay = frequency.Days > 0 ? frequency.Times / frequency.Days : frequency.Times;
            double amount = dosage * timesPerDay * days;
            if (unitDiagId != unitTakeId)
            {
                double ratio = Service.CommonServices.GetRatio(itemId, unitTakeId, unitDiagId);
                if (ratio > 0)
                    amount = amount / ratio;
            }
            return Math.Ceiling(Math.Round(amount, 4));
        }

        /// <summary>
        /// 药品总量（按科室）
        /// </summary>
        public static double GetYpTotality(int itemId, int days, double dosage, int frequencyId, int unitDiagId, int unitTakeId, double totality, int locationId)
        {
            return GetYpTotality(itemId, days, dosage, frequencyId, unitDiagId, unitTakeId, totality);
        }

        public static DataTable GetCKMachineResult(int ckMachineId, string sampleNum, DateTime date)
        {
            throw ServiceMissing.Of("Utils.GetCKMachineResult");
        }

        #endregion
    }
}
