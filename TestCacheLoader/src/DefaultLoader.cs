/*
 * Builds and refreshes in-memory copies of database tables for the HIS cache. Each cache name is
 * mapped to an entity key and filled with the full contents of one table, read through
 * IDataPersist. Load walks every name registered in CacheHelper.Caches. Refresh rebuilds only the
 * names announced by .txt notification files in CacheHelper.NotifyPath, and it consumes those
 * files as it reads them. Both go through GetEntity, whose switch maps a lower-cased name to a
 * table type and returns null for names it does not know. Has and RefreshOne accept names with an
 * optional "model_" prefix and strip it before looking them up.
 */
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.SharedMemory;
using AlneDor.Model;
using System.IO;
using System.Linq;
using System;

namespace TestCacheLoader
{
    /// <summary>
    /// 默认加载器
    /// </summary>
    public class DefaultLoader : DBServiceBase, ICacheLoader
    {
        /// <summary>
        /// 初始化整个HIS的缓存数据
        /// </summary>
        /// <returns>HIS缓存数据</returns>
        public System.Collections.Generic.Dictionary<string,object> Load()
        {
            // The result maps each entity cache key from CacheHelper.GetEntityCacheKey to the
            // materialized list for that table. A name that GetEntity does not recognize still
            // gets its key, with a null value, rather than being left out.
            System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
            string keyEntity;
            object entity;
            // Keys are typed as object and turned into strings with ToString. Every registered
            // cache name is visited once, in whatever order the collection enumerates them.
            foreach (object key in CacheHelper.Caches.Keys)
            {
                keyEntity = CacheHelper.GetEntityCacheKey(key.ToString());
                // Several cache names can map to the same entity key. The first one wins and later
                // ones are skipped, which also keeps the Add below from throwing a duplicate-key
                // ArgumentException.
                if (dict.ContainsKey(keyEntity)) continue;
                // Each call queries the database afresh, so Load costs one full-table read per
                // distinct entity key.
                entity = this.GetEntity(key.ToString(), dict);
                dict.Add(keyEntity, entity);
            }
            return dict;
        }

        /// <summary>
        /// 刷新整个HIS的缓存数据
        /// </summary>
        /// <returns>HIS缓存数据</returns>
        public System.Collections.Generic.Dictionary<string, object> Refresh()
        {
            //1.先从通知目录获取缓存类型，如果没有则直接返回null
            System.Collections.Generic.List<string> lstRefresh = this.GetRefresh();
            // A null result means no notification names were read. Otherwise the returned
            // dictionary always has at least one entry, since each listed name either adds a key
            // or is skipped because its key is already present.
            if (lstRefresh.Count == 0) return null;

            System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
            //2.有刷新任务的缓存进行刷新
            for (int i = 0; i < lstRefresh.Count; i++)
            {
                // This is the same duplicate check as in Load. For example, two notification files
                // that both contain "BsUnit" cause a single reload, because the second is skipped.
                string keyEntity = CacheHelper.GetEntityCacheKey(lstRefresh[i]);
                if (dict.ContainsKey(keyEntity)) continue;
                // Names read from files are passed as written, and GetEntity lower-cases them. An
                // unknown name still produces a key holding null.
                object entity = this.GetEntity(lstRefresh[i],dict);
                dict.Add(keyEntity, entity);
            }
            // The dictionary holds only the refreshed entries, not the full set that Load builds.
            return dict;
        }

        /// <summary>
        /// 从通知目录获取需要刷新的缓存类型
        /// </summary>
        /// <returns>需要刷新的缓存类型</returns>
        private System.Collections.Generic.List<string> GetRefresh()
        {
            //从通知目录获取缓存类型，读取后删除通知文件
            string[] lstFiles = Directory.GetFiles(CacheHelper.NotifyPath, "*.txt");
            // Holds one type name per successfully read file that is not empty; if no .txt files
            // exist in the notification directory it stays empty.
            System.Collections.Generic.List<string> lstRefresh = new System.Collections.Generic.List<string>();
            // Directory.GetFiles above sits outside any try, so a missing or inaccessible
            // notification directory throws out of Refresh. Failures on single files are handled
            // per file.
            foreach (string file in lstFiles)
            {
                // Each file has its own try, so one locked or unreadable file does not stop the
                // others. The empty catch discards the error without logging it.
                try
                {
                    using (StreamReader sr = File.OpenText(file))
                    {
                        // Only the first line is read, and anything after it is ignored. An empty
                        // file gives null, adds nothing, and is still deleted.
                        string typeRefresh = sr.ReadLine();
                        sr.Close();
                        // The name is not trimmed, so surrounding spaces make it miss every case
                        // in GetEntity.
                        if (typeRefresh != null) lstRefresh.Add(typeRefresh);
                    }
                    // The file is deleted only after its first line was read, so a file that
                    // could not be opened or read is left in place and is seen again on the next
                    // refresh.
                    File.Delete(file);
                }
                catch
                {
                }
            }
            // If File.Delete fails after a name was added, the name is still returned and the file
            // remains. That type is then reloaded again on a later refresh.
            return lstRefresh;
        }

        /// <summary>
        /// 得到名称为key的缓存数据
        /// </summary>
        /// <param name="key">缓存名称</param>
        /// <param name="dict">HIS缓存数据</param>
        /// <returns></returns>
        private object GetEntity(string key, System.Collections.Generic.Dictionary<string, object> dict)
        {
            // The data service is resolved on every call using the configuration database key.
            // ToList in each branch then reads the whole table into memory before returning.
            IDataPersist dal = ServiceTaker.GetService<IDataPersist>(AppSettings.ConfigDB_Key);
            // The name is lower-cased before matching, so callers may use any casing. For example,
            // "BsPayWay" and "bspayway" both select the BsPayWay branch.
            switch (key.ToLower())
            {
                // Each case returns a List of its entity type boxed as object, so a consumer must
                // cast to the matching List<T> to use it.
                case "bsitem":
                    {
                        return dal.GetQueryable<BsItem>().ToList<BsItem>();
                    }
                case "bsunit":
                    {
                        return dal.GetQueryable<BsUnit>().ToList<BsUnit>();
                    }
                case "bslocation":
                    {
                        return dal.GetQueryable<BsLocation>().ToList<BsLocation>();
                    }
                case "bsinvmzitem":
                    {
                        return dal.GetQueryable<BsInvMzItem>().ToList<BsInvMzItem>();
                    }
                case "bspayway":
                    {
                        return dal.GetQueryable<BsPayWay>().ToList<BsPayWay>();
                    }
                case "bsusage":
                    {
                        return dal.GetQueryable<BsUsage>().ToList<BsUsage>();
                    }
                case "bstallytype":
                    {
                        return dal.GetQueryable<BsTallyType>().ToList<BsTallyType>();
                    }
                case "bsfrequency":
                    {
                        return dal.GetQueryable<BsFrequency>().ToList<BsFrequency>();
                    }
                case "bstallygroup":
                    {
                        return dal.GetQueryable<BsTallyGroup>().ToList<BsTallyGroup>();
                    }
                case "bsroom":
                    {
                        return dal.GetQueryable<BsRoom>().ToList<BsRoom>();
                    }
                case "bspattype":
                    {
                        return dal.GetQueryable<BsPatType>().ToList<BsPatType>();
                    }
                case "bsregtype":
                    {
                        return dal.GetQueryable<BsRegType>().ToList<BsRegType>();
                    }
                case "bsuser":
                    {
                        return dal.GetQueryable<BsUser>().ToList<BsUser>();
                    }
                case "bsitemdrug":
                    {
                        return dal.GetQueryable<BsItemDrug>().ToList<BsItemDrug>();
                    }
                case "bsitemattach":
                    {
                        return dal.GetQueryable<BsItemAttach>().ToList<BsItemAttach>();
                    }
                case "bsdoctor":
                    {
                        return dal.GetQueryable<BsDoctor>().ToList<BsDoctor>();
                    }
                case "bslimitgroup":
                    {
                        return dal.GetQueryable<BsLimitGroup>().ToList<BsLimitGroup>();
                    }
                case "bsitemyb":
                    {
                        return dal.GetQueryable<BsItemYb>().ToList<BsItemYb>();
                    }
                case "ckitem":
                    {
                        return dal.GetQueryable<CkItem>().ToList<CkItem>();
                    }
                case "bsinvinitem":
                    {
                        return dal.GetQueryable<BsInvInItem>().ToList<BsInvInItem>();
                    }
                case "bsusageitem":
                    {
                        return dal.GetQueryable<BsUsageItem>().ToList<BsUsageItem>();
                    }
                case "bsmzfeety":
                    {
                        return dal.GetQueryable<BsMzFeety>().ToList<BsMzFeety>();
                    }
                case "bszyfeety":
                    {
                        return dal.GetQueryable<BsZyFeety>().ToList<BsZyFeety>();
                    }
                case "bsdrugform":
                    {
                        return dal.GetQueryable<BsDrugForm>().ToList<BsDrugForm>();
                    }
                case "bsmanufacturer":
                    {
                        return dal.GetQueryable<BsManufacturer>().ToList<BsManufacturer>();
                    }
                case "bsillness":
                    {
                        return dal.GetQueryable<BsIllness>().ToList<BsIllness>();
                    }
                case "bsunitratio":
                    {
                        return dal.GetQueryable<BsUnitRatio>().ToList<BsUnitRatio>();
                    }
                case "bsroomwindow":
                    {
                        return dal.GetQueryable<BsRoomWindow>().ToList<BsRoomWindow>();
                    }
                case "bslocationroomwindow":
                    {
                        return dal.GetQueryable<BsLocationRoomWindow>().ToList<BsLocationRoomWindow>();
                    }
                case "bsxdrp":
                    {
                        return dal.GetQueryable<BsXdRp>().ToList<BsXdRp>();
                    }
                case "bslabsourceitem":
                    {
                        return dal.GetQueryable<BsLabSourceItem>().ToList<BsLabSourceItem>();
                    }
                case "bsfixcharge":
                    {
                        return dal.GetQueryable<BsFixCharge>().ToList<BsFixCharge>();
                    }
                case "bshouse":
                    {
                        return dal.GetQueryable<BsHouse>().ToList<BsHouse>();
                    }
                case "bscompany":
                    {
                        return dal.GetQueryable<BsCompany>().ToList<BsCompany>();
                    }
                case "bsregtimespan":
                    {
                        return dal.GetQueryable<BsRegTimeSpan>().ToList<BsRegTimeSpan>();
                    }
                case "bsitempacs":
                    {
                        return dal.GetQueryable<BsItemPacs>().ToList<BsItemPacs>();
                    }
                // The label is lower case even though the entity type is spelled BSItemBASIC,
                // because labels must match the lower-cased key.
                case "bsitembasic":
                    {
                        return dal.GetQueryable<BSItemBASIC>().ToList<BSItemBASIC>();
                    }
                case "bsdocregtype":
                    {
                        return dal.GetQueryable<BsDocRegType>().ToList<BsDocRegType>();
                    }
                case "bstubetype":
                    {
                        return dal.GetQueryable<BsTubeType>().ToList<BsTubeType>();
                    }
                case "bslabsource":
                    {
                        return dal.GetQueryable<BsLabsource>().ToList<BsLabsource>();
                    }
                case "bsregspansub":
                    {
                        return dal.GetQueryable<BsRegSpanSub>().ToList<BsRegSpanSub>();
                    }
                case "tmpemr":
                    {
                        return dal.GetQueryable<TmpEmr>().ToList<TmpEmr>();
                    }
                case "bsgroupsub":
                    {
                        return dal.GetQueryable<BsGroupSub>().ToList<BsGroupSub>();
                    }
                case "bsgroup":
                    {
                        return dal.GetQueryable<BsGroup>().ToList<BsGroup>();
                    }
                case "bsdoclevel":
                    {
                        return dal.GetQueryable<BsDocLevel>().ToList<BsDocLevel>();
                    }
                case "bsdiagroom":
                    {
                        return dal.GetQueryable<BsDiagRoom>().ToList<BsDiagRoom>();
                    }
                case "bsareaprovince":
                    {
                        return dal.GetQueryable<BsAreaProvince>().ToList<BsAreaProvince>();
                    }
                case "bsarearegion":
                    {
                        return dal.GetQueryable<BsAreaRegion>().ToList<BsAreaRegion>();
                    }
                case "bsarea":
                    {
                        return dal.GetQueryable<BsArea>().ToList<BsArea>();
                    }
                case "bscertificate":
                    {
                        return dal.GetQueryable<BsCertificate>().ToList<BsCertificate>();
                    }
            }
            // This is reached for any name without a case, including names read from notification
            // files. Load and Refresh store this null under the entity key rather than failing.
            return null;
        }

        /// <summary>
        /// 验证变量是否已缓存
        /// </summary>
        /// <param name="key">变量名称</param>
        /// <returns></returns>
        public bool Has(string key)
        {
            // A leading "model_" prefix, six characters long, is removed before lookup, so
            // "model_BsItem" becomes "BsItem". The check is case-sensitive, so "Model_BsItem"
            // keeps its prefix. A null key throws here.
            if (key.StartsWith("model_")) key = key.Substring(6);
            // This checks only that the name is registered in CacheHelper.Caches, not that its
            // data has been loaded.
            return CacheHelper.Caches.ContainsKey(key);
        }

        /// <summary>
        /// 刷新单个缓存实体
        /// </summary>
        /// <param name="key">缓存名称</param>
        /// <returns></returns>
        public object RefreshOne(string key)
        {
            // Prefix handling is the same as in Has, so "model_BsUnit" and "BsUnit" reload the
            // same table.
            if (key.StartsWith("model_")) key = key.Substring(6);
            // The list is read straight from the database and returned, and nothing here stores it
            // in a cache dictionary. An unknown name yields null.
            return this.GetEntity(key, null);
        }
    }
}
