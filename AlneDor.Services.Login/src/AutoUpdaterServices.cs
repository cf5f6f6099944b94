/*
 * Serves auto-update data to clients and applies server-side upgrades to customers, reading and
 * writing through the update database held in _db. A client first calls GetUpdateVersion to learn
 * which UpVersion rows are newer than what it has, then GetUpdateVersionFileIds to fetch the
 * newest attachment for each download path. GetCustomerInfo finds the customer from the default
 * connection string when no customer ID is given. UpdateDataBaseAndIIS walks a customer's pending
 * database versions in ascending order, running UpdateDataBase and then UpdateIisFile for each and
 * logging results as UpdateServiceLog rows. GetDbProviderInfo builds the Oracle connection that
 * the SQL scripts run on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AlneDor.Framework.Services;
using AlneDor.Framework.Common;
using AlneDor.IServices.Login;
using AlneDor.Model;
using AlneDor.Model.Custom;
using System.Data;
using AlneDor.Utilities;

namespace AlneDor.Services.Login
{
    using Common = AlneDor.Utilities.Common;

    /// <summary>
    /// Has no state besides _db, so each call reads the tables again and nothing is cached between
    /// calls.
    /// </summary>
    public class AutoUpdaterServices : IAutoUpdaterServices
    {
        /// <summary>
        /// All queries, inserts and updates in this class go to the database named by
        /// AppSettings.ConfigUpdateDB_Key; GetCustomerInfo opens a second, default DBServiceBase
        /// only to read its connection string.
        /// </summary>
        DBServiceBase _db = new DBServiceBase(AppSettings.ConfigUpdateDB_Key);

        #region 客户端自动更新

        /// <summary>
        /// 获取客户端升级相关信息
        /// </summary>
        /// <param name="hostName">主机名称</param>
        /// <param name="hostGuid">主机Uid</param>
        /// <param name="customerId">客户ID</param>
        /// <returns></returns>
        public List<UpVersion> GetUpdateVersion(string hostName, string hostGuid, int customerId)
        {
            // An unknown customer ID yields an empty list rather than null, so callers can always
            // iterate the result.
            var custom = this._db.Get<Customer>(m => m.ID == customerId);
            if (custom == null)
            {
                return new List<UpVersion>();
            }
            //客户本地最新更新版本
            int lastUpdateVersionNum = 0;
            // The client's position is the highest LastVersionNum recorded for this customer, host
            // name and host GUID; with no rows it stays 0, so every version of the customer's
            // product qualifies.
            var list = this._db.GetList<CustomClient>(m => m.CustomId == custom.ID && m.DownLoadHostName == hostName && m.DownLoadIp == hostGuid);
            if (list.Count > 0)
            {
                lastUpdateVersionNum = list.Max(m => m.LastVersionNum);
            }
            // Sorting descending before Take keeps the newest versions. With versions 1..20 and a
            // last version of 5, the descending list is 20..6, Take(10) keeps 20..11, and the
            // client receives 11..20 in ascending order, so 6..10 are not returned.
            var upVers = this._db.GetList<UpVersion>(m => m.VersionId == custom.VersionId && m.VersionNum > lastUpdateVersionNum).OrderByDescending(m => m.VersionNum).ToList();
            //限制1次获取更新版本数量
            return upVers.Take(10).OrderBy(m => m.VersionNum).ToList();
        }

        /// <summary>
        /// 获取客户端升级相关信息
        /// </summary>
        /// <param name="hostName">主机名称</param>
        /// <param name="hostIp">主机IP</param>
        /// <returns></returns>
        public List<UpVersion> GetUpdateVersion(string hostName, string hostIp)
        {
            // Resolves the customer from the default connection string instead of an ID; a null
            // customer, including a code with no IsUpdate match, gives an empty list.
            var custom = GetCustomerInfo();
            if (custom == null)
            {
                return new List<UpVersion>();
            }

            //客户本地最新更新版本
            int lastUpdateVersionNum = 0;
            // Same lookup as the ID-based overload, but the host is matched on its IP and at most
            // three of the newest pending versions are returned, in ascending order.
            var list = this._db.GetList<CustomClient>(m => m.CustomId == custom.ID && m.DownLoadHostName == hostName && m.DownLoadIp == hostIp);
            if (list.Count > 0)
            {
                lastUpdateVersionNum = list.Max(m => m.LastVersionNum);
            }
            var upVers = this._db.GetList<UpVersion>(m => m.VersionId == custom.VersionId && m.VersionNum > lastUpdateVersionNum).OrderByDescending(m => m.VersionNum).ToList();
            //限制1次获取更新版本数量
            return upVers.Take(3).OrderBy(m => m.VersionNum).ToList();
        }

        /// <summary>
        /// 获取更新版本的文件
        /// </summary>
        /// <param name="versionFileId">版本附件ID</param>
        /// <returns></returns>
        public VersionFile GetUpdateVersionFile(int versionFileId)
        {
            // Returns null when no attachment has this ID, as decided by _db.Get.
            return this._db.Get<VersionFile>(m => m.ID == versionFileId);
        }

        /// <summary>
        /// 获取需更新的文件及扩展名
        /// </summary>
        /// <param name="versionIds">版本IDS</param>
        /// <returns></returns>
        public List<VersionFile> GetUpdateVersionFileIds(int[] versionIds)
        {
            // Builds the query on the repository's IQueryable, so the filter and grouping below
            // can be run by the database rather than in memory.
            var lst = this._db.DataRepository.GetQueryable<VersionFile>();
            // Within the requested versions, keeps one row per download path: the one with the
            // highest ID. For example, if "a.dll" has ID 10 in version 3 and ID 15 in version 4,
            // asking for {3,4} keeps only 15.
            var files = lst.Where(f => versionIds.Contains(f.UpVersionId)) //版本
                .GroupBy(f => f.DownLoadLocation) //文件名称
                .Select(g => new { FileId = g.Max(p => p.ID) }); //文件附件最大ID
            // Runs the grouping query and brings the chosen IDs into memory; a second query then
            // loads the content of just those rows.
            int[] filesIds = files.ToList().Select(m => m.FileId).ToArray();
            var lstItem = from file in lst
                          where filesIds.Contains(file.ID)
                          select new VersionFile()
                          {
                              // Only ID, path, content and zip flag are filled in; other
                              // VersionFile properties keep their defaults.
                              ID = file.ID,
                              DownLoadLocation = file.DownLoadLocation,
                              FileContent = file.FileContent,
                              IsZip = file.IsZip
                          };

            return lstItem.ToList();
        }

          /// <summary>
        /// 获取需更新的文件及扩展名1.5.6.9
        /// </summary>
        /// <param name="customerId">客户ID</param>
        /// <param name="versionNum">客户端版本</param>
        /// <param name="lstVersion">客户端文件版本信息</param>
        /// <returns></returns>
        public List<ViewVersionFileConent> GetUpdateVersionFileIds(int customerId, int versionNum, List<ViewFileVersionInfo> lstVersion)
        {
            // The customerId and versionNum arguments play no part here; the decision rests on the
            // file table, the version table and the client's per-file list.
            var lst = this._db.DataRepository.GetQueryable<VersionFile>();
            var versionlst = this._db.DataRepository.GetQueryable<UpVersion>();
            // Unlike the array overload, this grouping runs across every version, so each download
            // path gets its single newest attachment from the whole table.
            var files = lst.GroupBy(f => f.DownLoadLocation) //文件名称
                .Select(g => new { FileId = g.Max(p => p.ID) }); //文件附件最大ID
            int[] filesIds = files.ToList().Select(m => m.FileId).ToArray();
            // Joining to UpVersion gives each chosen attachment the VersionNum of its version, and
            // only versions numbered above 69 are kept. This first pass loads no content, so the
            // comparison below stays light.
            var lstItem = from f in lst
                          join v in versionlst on f.UpVersionId equals v.ID
                          where filesIds.Contains(f.ID) && v.VersionNum > 69
                          select new ViewVersionFileConent()
                          {
                              ID = f.ID,
                              FileVersionNum = v.VersionNum,
                              DownLoadLocation = f.DownLoadLocation
                          };
            List<ViewVersionFileConent> lstVersionFileConent = new List<ViewVersionFileConent>();
            lstVersionFileConent = lstItem.ToList();
            List<ViewVersionFileConent> list = new List<ViewVersionFileConent>();
            foreach (ViewVersionFileConent item in lstVersionFileConent)
            {
                // Matches the client's report by exact file name against DownLoadLocation; if the
                // client reports the same name twice, the first entry wins.
                var fileversion = lstVersion.Where(m => m.FileName == item.DownLoadLocation).ToList().FirstOrDefault();
                int versionnum = 0;
                if (fileversion != null)
                {
                    versionnum = fileversion.FileVersionNum;
                }
                // The client's own file version counts as 0 when the client does not report that
                // file, so every listed file it lacks is sent. AlneDor.Main.exe.config is never
                // sent through this path.
                if (item.FileVersionNum > versionnum && item.DownLoadLocation != "AlneDor.Main.exe.config")
                {
                    // Example: the server has "x.dll" at version 80; a client reporting 75 gets
                    // it, while a client reporting 80 or 90 does not.
                    list.Add(item);
                }
            }
            // Nothing newer than the client means an empty list, which also skips the content
            // query below.
            int[] CustomfilesId = list.Select(m => m.ID).ToArray();
            if (CustomfilesId.Length == 0)
            {
                return new List<ViewVersionFileConent>();
            }
            // A second query loads content and the zip flag only for the chosen IDs, so file
            // bodies are read just for what will be sent.
            var filelst = from file in lst
                          where CustomfilesId.Contains(file.ID)
                          select new ViewVersionFileConent()
                          {
                              ID = file.ID,
                              FileContent = file.FileContent,
                              IsZip = file.IsZip
                          };
            List<ViewVersionFileConent> lstfile = new List<ViewVersionFileConent>();
            lstfile = filelst.ToList();
            List<ViewVersionFileConent> fileResult = new List<ViewVersionFileConent>();
            // Content is copied onto the first-pass items, which keeps their FileVersionNum and
            // DownLoadLocation; an item whose row is missing from the second query is still
            // returned, without content.
            foreach (ViewVersionFileConent item in list)
            {
                var filetemp = lstfile.Where(m => m.ID == item.ID).FirstOrDefault();
                if (filetemp == null)
                {
                    fileResult.Add(item);
                }
                else
                {
                    item.FileContent = filetemp.FileContent;
                    item.IsZip = filetemp.IsZip;
                    fileResult.Add(item);
                }
            }

            return fileResult;
           
        }

        /// <summary>
        /// 获取客户信息
        /// </summary>
        /// <returns></returns>
        public Customer GetCustomerInfo()
        {
            // A separate default DBServiceBase is opened only to read its connection string; the
            // customer itself is then looked up through _db.
            DBServiceBase dbnew = new DBServiceBase();
            var dbHelper = dbnew.DataRepository.SqlHelper;
            System.Data.Common.DbConnection connt = dbHelper.Connection;
            // The customer code is taken from the connection string split on '='. It needs more
            // than 10 pieces, then takes piece 7 from its second character up to two characters
            // before its first '(', a '_', and piece 11 up to its first ';'.
            var arr = connt.ConnectionString.Split('=');
            string customerCode = "";
            if (arr.Length > 10)
            {
                customerCode = arr[6].Substring(1, arr[6].IndexOf('(') - 2) + '_' + arr[10].Substring(0, arr[10].IndexOf(';'));
            }
            // Only customers flagged IsUpdate match, so a customer with the flag off is returned
            // as null.
            return _db.GetList<Customer>(m => m.Code == customerCode && m.IsUpdate == true).FirstOrDefault();
        }

        /// <summary>
        /// 增加客户端信息
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public int AddCustomClient(CustomClient client)
        {
            // The return value is whatever _db.Add reports for the inserted CustomClient row;
            // those rows are what the host-based GetUpdateVersion overloads read back.
            return this._db.Add<CustomClient>(client);
        }

        /// <summary>
        /// 是否执行自动更新功能
        /// </summary>
        /// <returns></returns>
        public bool IsRunUpdate()
        {
            // Reads a configuration flag and does no database work.
            return AppSettings.IsRunUpdate;
        }

        #region 暂为停用
        /// <summary>
        /// 依据客户ID获取客户信息
        /// </summary>
        /// <param name="customerGuid">客户Uid</param>
        /// <returns></returns>
        public Customer GetCustomer(string customerGuid)
        {
            // Matches on CustomerGuid; returns null when no customer has it.
            return _db.Get<Customer>(m => m.CustomerGuid == customerGuid);
        }


        /// <summary>
        /// 自动登记客户信息
        /// </summary>
        private void InsertCustomerInfo()
        {
        }

        /// <summary>
        /// 增加客户端登陆日志
        /// </summary>
        /// <param name="logInfo"></param>
        /// <returns></returns>
        public int AddLoginLog(LoginLog logInfo)
        {
            return this._db.Add<LoginLog>(logInfo);
        }

        /// <summary>
        /// 修改退出日期
        /// </summary>
        /// <param name="id">对应LoginLog表中的ID</param>
        /// <param name="quitDate">退出日期</param>
        /// <returns></returns>
        public bool UpdateLoginLogQuitDate(int id, DateTime quitDate)
        {
            // Changes only QuitDate, through an anonymous object, on the row with this ID.
            var rowCounts = _db.Update<LoginLog>(new { QuitDate = quitDate }, q => q.ID == id);
            // Returns true when at least one row was changed and false for an unknown ID.
            if (rowCounts > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取客户端信息
        /// </summary>
        /// <param name="customerGuid"></param>
        /// <returns></returns>
        public ViewCustomer GetViewCustomer(string customerGuid)
        {
            // An inner join with BsVersion, so a customer whose VersionId has no BsVersion row
            // gives null, just as an unknown GUID does.
            var customerList = _db.DataRepository.GetQueryable<Customer>();
            var versionList = _db.DataRepository.GetQueryable<BsVersion>();
            var lst = customerList.Join(versionList, er => er.VersionId, ver => ver.ID, (er, ver) => new { er = er, ver = ver }).Where(e => e.er.CustomerGuid == customerGuid).
             Select(p => new ViewCustomer
             {
                 ID = p.er.ID,
                 Name = p.er.Name,
                 Code = p.er.Code,
                 IisUrl = p.er.IisUrl,
                 VersionId = p.er.VersionId,
                 VersionName = p.ver.Name,
                 CustomerGuid = p.er.CustomerGuid,
                 CurrentVersionNum = p.ver.CurrentVersionNum,
                 IsUpdate = p.er.IsUpdate,
                 DbVersionNum = p.er.DbVersionNum
             });
            // The projection runs in the database and the first match is taken in memory; with
            // duplicate GUIDs, which one comes back depends on the query order.
            return lst.ToList().FirstOrDefault();
        }
        #endregion
        /// <summary>
        /// 获取需要更新的版本(大于当前版本)
        /// </summary>
        /// <param name="hostName">主机名称</param>
        /// <param name="hostGuid">主机Uid</param>
        /// <param name="customerId">客户端Id</param>
        /// <param name="versionNum">客户端版本</param>
        /// <returns></returns>
        public List<UpVersion> GetUpdateVersion(string hostName, string hostGuid, int customerId, int versionNum)
        {
            // Also requires each version's DbVersionNum to be at most the customer's, so a client
            // is not offered versions whose database changes have not yet been applied to that
            // customer. The hostName and hostGuid arguments play no part in the query.
            var custom = this._db.Get<Customer>(m => m.ID == customerId);
            if (custom == null)
            {
                return new List<UpVersion>();
            }
            var upVers = this._db.GetList<UpVersion>(m => m.VersionId == custom.VersionId && m.VersionNum > versionNum
                && m.DbVersionNum <= custom.DbVersionNum).OrderByDescending(m => m.VersionNum).ToList();
            //限制1次获取更新版本数量
            return upVers.Take(5).OrderBy(m => m.VersionNum).ToList();
        }

        /// <summary>
        /// 获取需要更新的版本(大于当前版本)
        /// </summary>
        /// <param name="customerId">客户端Id</param>
        /// <param name="versionNum">客户端版本</param>
        /// <returns></returns>
        public List<UpVersion> GetUpdateVersion(int customerId, int versionNum)
        {
            // Same as the overload above but without the database-version check, so every newer
            // version of the product qualifies; the five newest are returned in ascending order.
            var custom = this._db.Get<Customer>(m => m.ID == customerId);
            if (custom == null)
            {
                return new List<UpVersion>();
            }
            var upVers = this._db.GetList<UpVersion>(m => m.VersionId == custom.VersionId && m.VersionNum > versionNum).OrderByDescending(m => m.VersionNum).ToList();
            //限制1次获取更新版本数量
            return upVers.Take(5).OrderBy(m => m.VersionNum).ToList();
        }

        /// <summary>
        /// 依次执行客户数据库及IIS文件的更新
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        private bool UpdateDataBaseAndIIS(int customerId, int versionNum)
        {
            // Pairs the customer with every UpVersion of its product whose DbVersionNum is above
            // the customer's, in ascending order, so database versions are applied one at a time
            // from oldest to newest.
            var lstCustom = this._db.DataRepository.GetQueryable<Customer>();
            var lstUp = this._db.DataRepository.GetQueryable<UpVersion>();
            var lstResult = (from u in lstUp
                             join c in lstCustom on u.VersionId equals c.VersionId
                             where c.ID == customerId && u.DbVersionNum > c.DbVersionNum
                             orderby u.DbVersionNum
                             select new ViewUpdateVersionInfo()
                             {
                                 UpVersionId = u.ID,
                                 CustomerId = c.ID,
                                 CustomerCode = c.Code,
                                 IisFilePath = c.IisFilePath,
                                 UpVersionDbVersionNum = u.DbVersionNum,
                                 IisServerLwIp = c.IisServerLwIp,
                                 VersionIisFilePath = u.VersionIisFilePath
                             });
            // Count() runs the query once and the foreach below runs it again, because lstResult
            // is a deferred IQueryable.
            if (lstResult.Count() < 1)
            {
                return true;
            }
            else
            {
                //去除事务，保证sql执行与IIS文件更新独立执行
                foreach (var item in lstResult)
                {
                    //更新数据库sql
                    if (!UpdateDataBase(item))
                    {
                        // Stops at the first failure so later versions are not applied on top of a
                        // failed one; UpdateDataBase has already logged the error. The method
                        // still returns true.
                        break;
                    }
                    //更新文件
                    if (!UpdateIisFile(item))
                    {
                        // A failed file copy also stops the loop; the database scripts for this
                        // version have already run and UpdateIisFile has logged the failure.
                        break;
                    }
                    // A success row is written only after both the SQL and the file steps have
                    // worked for this version; SqlScriptId is 0 because no single script is at
                    // fault.
                    UpdateServiceLog logInfo = new UpdateServiceLog();
                    logInfo.CustomId = item.CustomerId;
                    logInfo.UpVersionId = item.UpVersionId;
                    logInfo.UpdateVersionNum = item.UpVersionDbVersionNum;
                    logInfo.IsUpdateSuccess = true;
                    logInfo.UpdateTime = this._db.GetServerTime();
                    logInfo.SqlScriptId = 0;
                    logInfo.Memo = "OK";
                    this._db.Add<UpdateServiceLog>(logInfo);
                }
                return true;
            }
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="item">版本信息</param>
        /// <returns></returns>
        private bool UpdateDataBase(ViewUpdateVersionInfo item)
        {
            // Declared outside the try and updated inside the lambda, so the catch block can log
            // which script ID was running when an exception occurred.
            int sqlScriptId = 0;
            try
            {
                //获取此次更新的sql
                var lstSql = this._db.GetList<UpdateVersionSqlScript>(m => m.UpVersionId == item.UpVersionId).OrderBy(m => m.UpdateOrderBy).ToList();
                // A version with no scripts still moves the customer's DbVersionNum forward at
                // once, so the loop can go on to the next version.
                if (lstSql.Count() < 1)
                {
                    this._db.Update<Customer>(new { DbVersionNum = item.UpVersionDbVersionNum }, m => m.ID == item.CustomerId);
                    return true;
                }
                // Customer codes are read as "prefix_user": the part before the first '_' is
                // passed as the host and GetDbProviderInfo takes the part after it as the user ID.
                // For example, "a_b" gives host "a" and user "b".
                var customerDb = ServiceTaker.GetService<IDataPersist>(GetDbProviderInfo(item.CustomerCode, item.CustomerCode.Substring(0, item.CustomerCode.IndexOf('_'))));
                // Scripts run in UpdateOrderBy order through the customer's own database. The
                // DbVersionNum update inside the same action goes through _db, the update
                // database, not customerDb.
                Action act = new Action(() =>
                   {
                       foreach (var sql in lstSql)
                       {
                           sqlScriptId = sql.ID;
                           customerDb.SqlHelper.ExecuteNonQuery(sql.SQLScript, null);
                       }
                       //更新客户端数据库版本
                       this._db.Update<Customer>(new { DbVersionNum = item.UpVersionDbVersionNum, UpdateTime = this._db.GetServerTime() }, m => m.ID == item.CustomerId);
                   });
                // The whole action is handed to the customer database's WorkUnitAct; any exception
                // thrown from it is caught below and logged as a failure.
                customerDb.WorkUnitAct(act, IsolationLevel.Unspecified);
                return true;
            }
            catch (Exception ex)
            {
                UpdateServiceLog logInfo = new UpdateServiceLog();
                logInfo.CustomId = item.CustomerId;
                logInfo.UpVersionId = item.UpVersionId;
                logInfo.IsUpdateSuccess = false;
                logInfo.UpdateVersionNum = item.UpVersionDbVersionNum;
                logInfo.SqlScriptId = sqlScriptId;
                // The exception text is cut to its first 2000 characters before it is stored in
                // Memo.
                logInfo.Memo = ex.ToString().Length > 2000 ? ex.ToString().Substring(0, 2000) : ex.ToString();
                logInfo.UpdateTime = this._db.GetServerTime();
                this._db.Add<UpdateServiceLog>(logInfo);
                return false;
            }
        }

        /// <summary>
        /// 更新文件附件
        /// </summary>
        /// <param name="item">版本信息</param>
        /// <returns></returns>
        private bool UpdateIisFile(ViewUpdateVersionInfo item)
        {
            try
            {
                // Both the customer's IIS folder and the version's source folder must exist.
                // Otherwise a path error naming both paths is logged and nothing is copied.
                if (!Directory.Exists(item.IisFilePath) || !Directory.Exists(item.VersionIisFilePath))
                {
                    UpdateServiceLog ulogInfo = new UpdateServiceLog();
                    ulogInfo.CustomId = item.CustomerId;
                    ulogInfo.UpVersionId = item.UpVersionId;
                    ulogInfo.UpdateVersionNum = item.UpVersionDbVersionNum;
                    ulogInfo.IsUpdateSuccess = false;
                    ulogInfo.SqlScriptId = 0;
                    ulogInfo.Memo = string.Format("版本文件路径：{0}，IIS目标路径：{1}。路径错误！", item.VersionIisFilePath, item.IisFilePath);
                    this._db.Add<UpdateServiceLog>(ulogInfo);
                    return false;
                }
                //复制 更新后的文件
                AlneDor.Utilities.FileHelper.CopyFloderFile(item.VersionIisFilePath, item.IisFilePath);
                //更新客户端版本
                this._db.Update<Customer>(new { DbVersionNum = item.UpVersionDbVersionNum, UpdateTime = this._db.GetServerTime() }, m => m.ID == item.CustomerId);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the existence check, the copy or the version update is logged
                // here with text cut to 2000 characters, and the caller then stops its loop.
                UpdateServiceLog logInfo = new UpdateServiceLog();
                logInfo.CustomId = item.CustomerId;
                logInfo.UpVersionId = item.UpVersionId;
                logInfo.UpdateVersionNum = item.UpVersionDbVersionNum;
                logInfo.IsUpdateSuccess = false;
                logInfo.SqlScriptId = 0;
                logInfo.Memo = ex.ToString().Length > 2000 ? ex.ToString().Substring(0, 2000) : ex.ToString();
                logInfo.UpdateTime = this._db.GetServerTime();
                this._db.Add<UpdateServiceLog>(logInfo);
                return false;
            }
        }
        /// <summary>
        /// 客户数据库版本是否已与当前版本一致
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        public bool IsNewDataBaseAndIIS(int customerId)
        {
            var lstCustom = this._db.DataRepository.GetQueryable<Customer>();
            var lstVersion = this._db.DataRepository.GetQueryable<BsVersion>();
            // True only when the customer exists, its product has a BsVersion row, and its
            // DbVersionNum equals that row's CurrentVersionNum; a customer that is behind, or has
            // no version row, gives false.
            var lstResult = lstCustom.Join(lstVersion, u => u.VersionId, v => v.ID, (u, v) => new { u = u, v = v }).Where(m => m.u.ID == customerId && m.u.DbVersionNum == m.v.CurrentVersionNum).Select(m => m.u.ID);
            int result = lstResult.Count();
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Building DBProviderInfo 建立DbProvider对象
        /// <summary>
        /// 获取DbProvider连接信息
        /// </summary>
        /// <returns></returns>
        private object GetDbProviderInfo(string customerCode, string hostIp)
        {
            // Everything after the first '_' in the customer code becomes the database user ID.
            string userId = customerCode.Substring(customerCode.IndexOf('_') + 1);
            string serviceCode = "orcl"; //数据库SID
            string password = "<password>";
            // Builds an Oracle TNS-style descriptor with a fixed port of 1521 and the service name
            // "orcl", with the host taken from the argument.
            string conStr = string.Format("Data Source=(DESCRIPTION =(ADDRESS_LIST =(ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = 1521)) ) (CONNECT_DATA =(SERVICE_NAME ={1}) ) );User Id={2};Password={3};", hostIp, serviceCode, userId, password);
            // The provider object is made by reflection from the "Orm" assembly and filled by
            // property name, so a misspelled property name shows up only when the code runs.
            var customerDb = System.Reflection.Assembly.Load("Orm").CreateInstance("Orm.DbProviderInfo");
            Common.SetPropertyValue(customerDb, "CommandTimeout", 100);
            Common.SetPropertyValue(customerDb, "ConnectionString", conStr);
            Common.SetPropertyValue(customerDb, "ContextAssembly", "AlneDor.MapContext.dll");
            // The full customer code becomes the context name, so each customer gets its own named
            // context.
            Common.SetPropertyValue(customerDb, "DbContextName", customerCode);
            Common.SetPropertyValue(customerDb, "ProviderName", "Oracle.DataAccess.Client");
            Common.SetPropertyValue(customerDb, "ContextType", "LORVIRA.Framework.UI.MapContext.RegisterMapContext");
            // Returned as object and passed straight to ServiceTaker.GetService<IDataPersist> to
            // get the customer's database.
            return customerDb;
        }
        #endregion

    #endregion

    }
}
