using System;
using System.Collections;
using System.IO;
using AlneDor.Model;

namespace AlneDor.Framework.Services.SharedMemory
{
    /// <summary>
    /// 缓存登记：可缓存的基础数据（缓存名对实体类型）、缓存 key 与刷新通知目录
    /// </summary>
    public static class CacheHelper
    {
        static readonly Hashtable caches = new Hashtable(StringComparer.OrdinalIgnoreCase)
        {
            { "BsItem", typeof(BsItem) }, { "BsUnit", typeof(BsUnit) }, { "BsLocation", typeof(BsLocation) },
            { "BsInvMzItem", typeof(BsInvMzItem) }, { "BsPayWay", typeof(BsPayWay) }, { "BsUsage", typeof(BsUsage) },
            { "BsTallyType", typeof(BsTallyType) }, { "BsFrequency", typeof(BsFrequency) }, { "BsTallyGroup", typeof(BsTallyGroup) },
            { "BsRoom", typeof(BsRoom) }, { "BsPatType", typeof(BsPatType) }, { "BsRegType", typeof(BsRegType) },
            { "BsUser", typeof(BsUser) }, { "BsItemDrug", typeof(BsItemDrug) }, { "BsItemAttach", typeof(BsItemAttach) },
            { "BsDoctor", typeof(BsDoctor) }, { "BsLimitGroup", typeof(BsLimitGroup) }, { "BsItemYb", typeof(BsItemYb) },
            { "CkItem", typeof(CkItem) }, { "BsInvInItem", typeof(BsInvInItem) }, { "BsUsageItem", typeof(BsUsageItem) },
            { "BsMzFeety", typeof(BsMzFeety) }, { "BsZyFeety", typeof(BsZyFeety) }, { "BsDrugForm", typeof(BsDrugForm) },
            { "BsManufacturer", typeof(BsManufacturer) }, { "BsIllness", typeof(BsIllness) }, { "BsUnitRatio", typeof(BsUnitRatio) },
            { "BsRoomWindow", typeof(BsRoomWindow) }, { "BsLocationRoomWindow", typeof(BsLocationRoomWindow) }, { "BsXdRp", typeof(BsXdRp) },
            { "BsLabSourceItem", typeof(BsLabSourceItem) }, { "BsFixCharge", typeof(BsFixCharge) }, { "BsHouse", typeof(BsHouse) },
            { "BsCompany", typeof(BsCompany) }, { "BsRegTimeSpan", typeof(BsRegTimeSpan) }, { "BsItemPacs", typeof(BsItemPacs) },
            { "BsItemBasic", typeof(BSItemBASIC) }, { "BsDocRegType", typeof(BsDocRegType) }, { "BsTubeType", typeof(BsTubeType) },
            { "BsLabSource", typeof(BsLabsource) }, { "BsRegSpanSub", typeof(BsRegSpanSub) }, { "TmpEmr", typeof(TmpEmr) },
            { "BsGroupSub", typeof(BsGroupSub) }, { "BsGroup", typeof(BsGroup) }, { "BsDocLevel", typeof(BsDocLevel) },
            { "BsDiagRoom", typeof(BsDiagRoom) }, { "BsAreaProvince", typeof(BsAreaProvince) }, { "BsAreaRegion", typeof(BsAreaRegion) },
            { "BsArea", typeof(BsArea) }, { "BsCertificate", typeof(BsCertificate) }
        };

        /// <summary>
        /// 可缓存的基础数据：缓存名（不分大小写）对实体类型
        /// </summary>
        public static Hashtable Caches
        {
            get { return caches; }
        }

        /// <summary>
        /// 缓存名对应的缓存 key："model_" 加小写的缓存名
        /// </summary>
        public static string GetEntityCacheKey(string name)
        {
            return "model_" + name.ToLower();
        }

        /// <summary>
        /// 刷新通知目录：每个 .txt 文件的第一行是要刷新的缓存名（配置目录下的 CacheNotify）
        /// </summary>
        public static string NotifyPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppSettings.ConfigPath, "CacheNotify")).FullName; }
        }
    }
}
