/*
 * Serves as a shared back-end service: database lookups, stored-procedure calls, patient file
 * storage and a few outside calls (short messages, a web app endpoint, a scheduled-task config
 * file). Database reads use the inherited Get/GetList helpers, or build an anonymous PL/SQL block
 * that calls a named procedure and reads its result cursor `:cv_1` into a DataTable. Procedure and
 * parameter names are checked by CheckDbIdentifier before they go into SQL text; where-, order-
 * and value-strings go in only as bind parameters. File saves, reads and deletes resolve names
 * through GetPathInFolder, which keeps the final path inside a named folder under the application
 * base directory. Downloads may also fall back to the server paths of active BsFileConfig rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AlneDor.Framework.Common;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;
using System.IO;
using System.Configuration;

namespace AlneDor.Services.Common
{
    /// <summary>
    /// Service层：CommonService   函数层
    /// </summary>
    public partial class CommonService : DBServiceBase, ICommonServices
    {
        #region 获取单位系数
        /// <summary>
        /// 获取单位系数
        /// </summary>
        /// <param name="drugsID">物品ID</param>
        /// <param name="unitID1">单位ID1</param>
        /// <param name="unitID2">单位ID2</param>
        /// <returns></returns>
        public double GetRatio(int drugsID, int unitID1, int unitID2)
        {
            try
            {
                // Same unit on both sides needs no lookup, so the database is skipped.
                if (unitID1 == unitID2) { return 1; }

                var model = Get<BsUnitRatio>(u => u.ItemId == drugsID && u.UnitId1 == unitID1 && u.UnitId2 == unitID2);

                if (model != null) { return model.DrugRatio; }

                // No forward row was found, so look for the reverse pair; its ratio is inverted
                // below.
                var modelRev = Get<BsUnitRatio>(u => u.ItemId == drugsID && u.UnitId1 == unitID2 && u.UnitId2 == unitID1);

                if (modelRev != null) { return 1 / modelRev.DrugRatio; }

                // Neither direction is stored, so the units are treated as equal rather than
                // failing.
                return 1;
            }
            catch (Exception ex)
            {
                // Errors are logged and then rethrown unchanged, so callers still see the database
                // failure.
                AppLogger.Log(ex.Message);
                throw;
            }
        }
        #endregion

        #region 获取系统设置--根据选项名
        /// <summary>
        /// 获取系统设置--根据选项名
        /// </summary>
        /// <returns></returns>
        public IList<GblSetting> SelectByKeyNum(string key)
        {
            // Starts with an empty list so that a failed query still returns an empty, non-null
            // list.
            List<GblSetting> list = new List<GblSetting>();
            try
            {
                // Every setting row whose KeyNum equals the key is returned; any exception is
                // swallowed below and the empty list is kept.
                list = GetList<GblSetting>(t => t.KeyNum == key).ToList();
            }
            catch
            {
                //没啥可显示
            }
            return list;
        }
        #endregion

        #region 编号生成器
        /// <summary>
        /// 获取编号序列信息流水号
        /// </summary>
        /// <param name="sequenceNumType">序列类型</param>
        /// <returns></returns>
        public long GetSequenceNum(EnumSequenceNumType sequenceNumType)
        {
            // The enum's integer value, written as decimal text, is the sequence key handed to the
            // code service's Next.
            return ServiceTaker.GetService<ICodeService>().Next(((int)sequenceNumType).ToString());
        }
        #endregion

        #region 级联获取子集数据
        /// <summary>
        /// 级联获取子集数据
        /// </summary>
        /// <typeparam name="TChild"></typeparam>
        /// <param name="arrId"></param>
        /// <param name="relationKey"></param>
        /// <returns></returns>
        public List<TChild> GetMutiChild<TChild>(int[] arrId, string relationKey) where TChild : BaseModel, new()
        {
            // Issues one query per id and merges the results, so an empty array gives an empty
            // list, and repeated ids give repeated rows.
            List<TChild> lstReturn = new List<TChild>();
            for (int i = 0; i < arrId.Length; i++)
            {
                // relationKey is joined into the condition text as a column name, and the id is
                // bound as parameter @0; e.g. relationKey "ParentId" and id 7 query "ParentId=@0"
                // with @0 = 7.
                List<TChild> lstChild = GetList<TChild>(relationKey + "=@0", arrId[i]);
                lstReturn.AddRange(lstChild);
            }
            // Children of different parents come back interleaved, ordered by their own ID only.
            return lstReturn.OrderBy(t => t.ID).ToList();
        }
        #endregion
        #region 数据交互

        /// <summary>
        /// 获取某列值
        /// </summary>
        /// <typeparam name="TTable">表类型</typeparam>
        /// <param name="colmnName">列名</param>
        /// <param name="whereID">实体ID</param>
        /// <param name="valueType">数值类型：int/double/datetime/bool/为空时</param>
        /// <returns></returns>
        public string GetColmnValue<TTable>(string colmnName, int whereID, string valueType) where TTable : BaseModel, new()
        {
            // Loads the row by ID, reads one property by name through reflection, and returns it
            // as lower-case text.
            TTable model = Get<TTable>(t => t.ID == whereID);

            object m = Utilities.Common.GetPropertyValue(model, colmnName);

            // A null value is replaced by a type-shaped default, so callers can parse the result
            // without a null check.
            if (m == null)
            {
                switch (valueType)
                {
                    case "int":
                        return "0";
                    case "double":
                        return "0.0";
                    case "datetime":
                        // DateTime.MinValue is formatted with the current culture here, and unlike
                        // the non-null branch it is not lower-cased.
                        return DateTime.MinValue.ToString();
                    case "bool":
                        return "false";
                    default:
                        return string.Empty;
                }
            }
            else
            {
                // Lower-casing makes booleans come back as "true"/"false", matching the "false"
                // default above; other values such as text or formatted dates are lower-cased too.
                return m.ToString().ToLower();
            }
        }


        /// <summary>
        /// 获取模型集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ProcedureName">存储过程名</param>
        /// <param name="where">where条件</param>
        /// <param name="order">order排序条件</param>
        /// <returns></returns>
        public List<T> Find<T>(string ProcedureName, string where, string order) where T : class,new()
        {
            // Calls a stored procedure that takes a where-condition and an order expression and
            // returns rows through a cursor, then maps them onto T.
            List<T> Result = new List<T>();
            try
            {
                var sqlHelper = DataRepository.SqlHelper;
                // Named-argument PL/SQL block; {0} is replaced by the procedure name, which must
                // pass CheckDbIdentifier because it cannot be a bind parameter.
                string sql = @"begin
                        {0}(v_WhereCondition => :v_WhereCondition,
                       v_OrderByExpression => :v_OrderByExpression ,
                       cv_1 => :cv_1);
                        end;";
                sql = String.Format(sql, CheckDbIdentifier(ProcedureName));
                // The where and order texts are bound as values, so they reach the procedure as
                // string arguments rather than as part of this block.
                sqlHelper.AddParameter(":v_WhereCondition", where);
                sqlHelper.AddParameter(":v_OrderByExpression", order);
                // The out cursor must be named :cv_1 to match the block text; ExecuteDataTable
                // reads the result set from it.
                sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）


                DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
                // TableToList<T> maps the DataTable rows to T objects.
                Result = dt.TableToList<T>();
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so a failed call never returns the empty list created
                // above.
                AppLogger.Log(ex.Message);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Same procedure call as the where/order Find, but returns the raw DataTable and neither
        /// logs nor catches errors.
        /// </summary>
        public DataTable FindDaTaTable(string ProcedureName, string where, string order)
        {
            var sqlHelper = DataRepository.SqlHelper;
            string sql = @"begin
                        {0}(v_WhereCondition => :v_WhereCondition,
                       v_OrderByExpression => :v_OrderByExpression ,
                       cv_1 => :cv_1);
                        end;";
            sql = String.Format(sql, CheckDbIdentifier(ProcedureName));
            sqlHelper.AddParameter(":v_WhereCondition", where);
            sqlHelper.AddParameter(":v_OrderByExpression", order);
            sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）

            DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);

            return dt;
        }


        /// <summary>
        /// 获取list<T>集合
        /// </summary>
        /// <typeparam name="T">字段数组key</typeparam>
        /// <param name="procName">存储过程名</param>
        /// <param name="paras">参数名</param>
        /// <param name="values">参数值</param>
        /// <returns>返回list<T>集合</returns>
        public List<T> Find<T>(string procName, string[] paras, string[] values) where T : class,new()
        {
            // Builds a block from parallel arrays; e.g. paras {"PatId","Kind"} produce "begin
            // proc(v_PatId => :v_PatId,v_Kind => :v_Kind,cv_1 => :cv_1);  end;". values must have
            // at least as many entries as paras.
            string sql = string.Format("begin {0}(", CheckDbIdentifier(procName));
            for (int i = 0; i < paras.Length; i++)
            {
                // Each name is checked here, before any binding, so a bad name throws before the
                // helper collects parameters.
                sql += string.Format("v_{0} => :v_{0},", CheckDbIdentifier(paras[i]));
            }
            sql += "cv_1 => :cv_1);  end;";

            var sqlHelper = DataRepository.SqlHelper;
            for (int temp = 0; temp < paras.Length; temp++)
            {
                // values[temp] is bound to the placeholder built from the same name, so the arrays
                // are matched only by index.
                sqlHelper.AddParameter(string.Format(":v_{0}", paras[temp]), values[temp]);

            }
            sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）

            DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
            return dt.TableToList<T>();
        }

        /// <summary>
        /// 获取list<T>集合
        /// </summary>
        /// <typeparam name="T">字段数组key</typeparam>
        /// <param name="procName">存储过程名</param>
        /// <param name="paras">参数名</param>
        /// <param name="values">参数值</param>
        /// <returns>返回list<T>集合</returns>
        public List<T> Find<T>(string procName, List<string> paras, List<object> values) where T : class,new()
        {
            // List form of the array overload: the block text is built the same way, and values
            // are bound as objects, so non-string values keep their type.
            string sql = string.Format("begin {0}(", CheckDbIdentifier(procName));
            for (int i = 0; i < paras.Count; i++)
            {
                sql += string.Format("v_{0} => :v_{0},", CheckDbIdentifier(paras[i]));
            }
            sql += "cv_1 => :cv_1);  end;";

            var sqlHelper = DataRepository.SqlHelper;
            for (int temp = 0; temp < paras.Count; temp++)
            {
                sqlHelper.AddParameter(string.Format(":v_{0}", paras[temp]), values[temp]);

            }
            sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）

            DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
            return dt.TableToList<T>();
        }
        /// <summary>
        /// 获取list<T>集合
        /// </summary>
        /// <typeparam name="T">字段数组key</typeparam>
        /// <param name="procName">存储过程名</param>
        /// <param name="values">参数类型</param>
        /// <param name="paras">参数值</param>
        /// <returns>返回list<T>集合</returns>
        public List<T> Find<T>(string procName, Type[] values, object[] paras) where T : class,new()
        {
            // Parameters are named by position: with three values the procedure is called with
            // v_0, v_1 and v_2, so the procedure's own parameters must use those names.
            string sql = string.Format("begin {0}(", CheckDbIdentifier(procName));
            for (int i = 0; i < paras.Length; i++)
            {
                sql += string.Format("v_{0} => :v_{0},", i);
            }
            sql += "cv_1 => :cv_1);  end;";

            var sqlHelper = DataRepository.SqlHelper;
            for (int temp = 0; temp < paras.Length; temp++)
            {
                // Placeholder names come from the loop index, so they are always valid identifiers
                // without checking.
                sqlHelper.AddParameter(string.Format(":v_{0}", temp), paras[temp]);
            }
            sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）

            DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
            return dt.TableToList<T>();
        }

        /// <summary>
        /// 校验存储过程名及参数名，只允许标识符字符
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>校验通过的名称</returns>
        private static string CheckDbIdentifier(string name)
        {
            // Allowed: a letter or underscore first, then letters, digits, _, $, # or dots, so
            // schema- or package-qualified names such as "pkg.proc" pass; spaces, quotes,
            // semicolons and parentheses do not.
            if (name == null || !System.Text.RegularExpressions.Regex.IsMatch(name, @"^[A-Za-z_][A-Za-z0-9_$#\.]*$"))
            {
                // Null or non-matching names throw ArgumentException, which the callers above
                // either rethrow after logging or leave uncaught.
                throw new ArgumentException("无效的数据库对象名：" + name);
            }
            return name;
        }
        #endregion

        #region 获取个人最大发票号
        /// <summary>
        /// 获取个人最大发票号
        /// </summary>
        /// <returns></returns>
        public string GetPersonMaxInvoNo(EnumGblInvType invoiceType, EnumGblInvType invoiceTypeInit, int userId)
        {
            // Holds the chosen invoice number; it stays null for invoice types that do not set it,
            // and that gives the empty result.
            object modelInv = null;

            // When the shared-invoice setting is on and the initial type is outpatient or
            // inpatient, the user's latest OuInvoice is used whatever invoiceType is.
            // Convert.ToBoolean needs the setting text to parse as a boolean.
            if (Convert.ToBoolean(Utils.GetSystemSetting("IsInOuSameCurrInvo")) && (invoiceTypeInit == EnumGblInvType.outp || invoiceTypeInit == EnumGblInvType.inp))
            {
                try
                {
                    // The latest invoice is the one with the highest ID that is not hidden and
                    // whose number does not start with "X"; ElementAt(0) throws when there is
                    // none, and the catch turns that into an empty string.
                    var list = GetList<OuInvoice>(t => t.OperId == userId && t.IsHide == false && t.InvoNo.StartsWith("X") == false).OrderByDescending(t => t.ID).ElementAt(0);
                    return list.InvoNo;
                }
                catch
                {
                    return string.Empty;
                }
            }
            else
            {
                if (invoiceType == EnumGblInvType.outp)
                {
                }
                else if (invoiceType == EnumGblInvType.inp)
                {
                    // Inpatient invoices come from the same OuInvoice table and filter as the
                    // shared-setting branch, but a missing row gives empty through the count check
                    // rather than an exception.
                    var lstinpInv = GetList<OuInvoice>(t => t.OperId == userId && t.IsHide == false && t.InvoNo.StartsWith("X") == false);
                    if (lstinpInv.Count > 0)
                        modelInv = lstinpInv.OrderByDescending(t => t.ID).ElementAt(0).InvoNo;
                }
                else if (invoiceType == EnumGblInvType.reg)
                {
                    // Registration invoices come from their own table; this filter has no IsHide
                    // condition.
                    var lstRegInv = GetList<OulInvoiceReg>(t => t.OperId == userId && t.InvoNo.StartsWith("X") == false);
                    if (lstRegInv.Count > 0)
                        modelInv = lstRegInv.OrderByDescending(t => t.ID).ElementAt(0).InvoNo;
                }
                else if (invoiceType == EnumGblInvType.emr)
                {
                }
                if (modelInv != null)
                    return modelInv.ToString();
                else
                    return string.Empty;

            }
        }
        #endregion

        #region 打开病历流
        /// <summary>
        /// 打开病历流
        /// </summary>
        /// <returns></returns>
        public byte[] GetFileStream(string path)
        {
            try
            {
                // Files are resolved under Emr\ in the base directory. FileShare.ReadWrite lets
                // this open a file that another handle has open for writing.
                using (System.IO.FileStream fileStream = System.IO.File.Open(GetPathInFolder(@"Emr\", path),
                                       System.IO.FileMode.Open,
                                       System.IO.FileAccess.Read,
                                       System.IO.FileShare.ReadWrite))
                {
                    // The buffer is sized to the file's whole length and filled in one Read call.
                    Byte[] myByteArray = new Byte[fileStream.Length];
                    fileStream.Read(myByteArray, 0, myByteArray.Length);
                    fileStream.Close();
                    return myByteArray;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex.Message);
                // Any failure, including a name that leaves the Emr folder, is logged and returned
                // as null rather than thrown.
                return null;
            }
        }
        #endregion

        #region 保存病历流
        /// <summary>
        /// 保存病历流
        /// </summary>
        /// <returns></returns>
        public string SaveFileStream(string name, byte[] fillBitmap)
        {
            // The returned path is relative to the base directory, e.g. name "123\a.dat" returns
            // "Emr\123\a.dat", and the caller keeps it for later reads.
            string path = @"Emr\" + name;
            // Path checking and directory creation run before the try, so a name that escapes the
            // folder throws ArgumentException to the caller instead of returning "".
            string fullName = GetPathInFolder(@"Emr\", name);
            string dir = System.IO.Path.GetDirectoryName(fullName);
            if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
            try
            {
                // FileMode.Create replaces any existing file of the same name.
                using (System.IO.FileStream newFile = new System.IO.FileStream(fullName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    newFile.Write(fillBitmap, 0, fillBitmap.Length);
                    newFile.Close();
                }
                return path;
            }
            catch
            {
                // A write failure returns an empty string, which callers must treat as "not
                // saved".
                return "";
            }
        }
        #endregion

        #region  保存图片
        /// <summary>
        /// Saves a GZip-compressed image under Image\ after decompressing it, returning the
        /// relative path such as "Image\x.jpg", or "" on failure.
        /// </summary>
        public string SaveImageToLoc(string name, byte[] imgBitmap)
        {
            string path = @"Image\" + name;
            string fullName = GetPathInFolder(@"Image\", name);
            string dir = System.IO.Path.GetDirectoryName(fullName);
            if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
            try
            {
                // Decompression is inside the try, so input that is not valid GZip data returns ""
                // rather than throwing.
                byte[] fillBitmap = Decompress(imgBitmap);
                using (System.IO.FileStream newFile = new System.IO.FileStream(fullName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    newFile.Write(fillBitmap, 0, fillBitmap.Length);
                    newFile.Close();
                }
                return path;
            }
            catch
            {
                return "";
            }

        }
        /// <summary>

        /// 使用GZip解压byte[]

        /// </summary>

        private byte[] Decompress(byte[] input)

        {

            // Reads the decompressed stream one byte at a time until ReadByte returns -1 (end of
            // stream), collecting into a growable list because the output size is not known ahead.
            List<byte> inputList = new List<byte>();

            using (MemoryStream ms = new MemoryStream(input))
            {

                using (System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {

                    int byt = gs.ReadByte();

                    while (byt != -1)
                    {

                        inputList.Add((byte)byt);

                        byt = gs.ReadByte();

                    }

                    gs.Close();

                }

                ms.Close();

            }

            return inputList.ToArray();

        }
        #endregion

        #region 录音文件
        /// <summary>
        /// 录音文件(保存到服务器)
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="imgBitmap">二进制的录音文件</param>
        /// <returns></returns>
        public string SaveVoiceFile(string name, byte[] imgBitmap)
        {
            // Stores the recording as-is under VoiceFileServer\; GetVoiceLst later finds such
            // files by their name prefix.
            string path = @"VoiceFileServer\" + name;
            string fullName = GetPathInFolder(@"VoiceFileServer\", name);
            string dir = System.IO.Path.GetDirectoryName(fullName);
            if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
            try
            {
                using (System.IO.FileStream newFile = new System.IO.FileStream(fullName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    newFile.Write(imgBitmap, 0, imgBitmap.Length);
                    newFile.Close();
                }
                return path;
            }
            catch
            {
                return "";
            }

        }
        #endregion

        #region 视频文件
        /// <summary>
        /// 视频文件(保存到服务器)
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="imgBitmap">视频流</param>
        /// <returns>文件路径</returns>
        public string SaveVideoFile(string name, byte[] imgBitmap)
        {

            // Same save pattern as the voice file, under VideoFileServer\; GetVideoLst lists these
            // by name prefix.
            string path = @"VideoFileServer\" + name;
            string fullName = GetPathInFolder(@"VideoFileServer\", name);
            string dir = System.IO.Path.GetDirectoryName(fullName);
            if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
            try
            {
                using (System.IO.FileStream newFile = new System.IO.FileStream(fullName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    newFile.Write(imgBitmap, 0, imgBitmap.Length);
                    newFile.Close();
                }
                return path;
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 打开Rtf病历流
        /// <summary>
        /// 打开Rtf病历流
        /// </summary>
        /// <returns></returns>
        public string GetRtfFileStream(string path)
        {
            string returnByString = null;
            try
            {
                // RTF files are read from bin\Emr\, not from the Emr\ folder that SaveFileStream
                // writes to.
                using (System.IO.FileStream fileStream = System.IO.File.Open(GetPathInFolder(@"bin\Emr\", path),
                                       System.IO.FileMode.Open,
                                       System.IO.FileAccess.Read,
                                       System.IO.FileShare.ReadWrite))
                {
                    fileStream.Seek(0, System.IO.SeekOrigin.Begin);
                    // StreamReader with no encoding given reads UTF-8 unless a byte-order mark
                    // says otherwise.
                    System.IO.StreamReader sr = new System.IO.StreamReader(fileStream);
                    returnByString = sr.ReadToEnd();
                    fileStream.Close();
                    return returnByString;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex.Message);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 取得程序目录下指定文件夹内的文件完整路径，路径不得超出该文件夹
        /// </summary>
        /// <param name="folder">文件夹</param>
        /// <param name="name">文件名</param>
        /// <returns>完整路径</returns>
        private static string GetPathInFolder(string folder, string name)
        {
            // Resolves folder against the base directory and name against that folder, then checks
            // that the result stays inside. Example: folder "Emr\", name "..\web.config" resolves
            // to the base directory itself and throws.
            string baseDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder));
            // The trailing separator keeps the prefix test exact, so a sibling such as
            // "EmrOld\..." cannot pass as being inside "Emr\".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) baseDir += Path.DirectorySeparatorChar;
            // A rooted name replaces the base in Path.Combine, so absolute paths elsewhere are
            // caught by the check below; a null name resolves to the folder itself.
            string fullName = Path.GetFullPath(Path.Combine(baseDir, name ?? string.Empty));
            // The comparison ignores case, in line with Windows paths.
            if (!fullName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("无效的文件路径：" + name);
            }
            return fullName;
        }

        /// <summary>
        /// 下载文件的完整路径：须在程序目录或启用的文件配置的服务器保存路径之内
        /// </summary>
        private string GetDownloadPath(string url)
        {
            // Accepts a path inside the application directory first; otherwise it tries the
            // ServerPath of each active file config in turn and returns the first one that
            // contains the path.
            try
            {
                return GetPathInFolder("", url);
            }
            catch (ArgumentException)
            {
                // Blank ServerPath values are skipped; a root that rejects the path is passed over
                // silently.
                foreach (string root in GetList<BsFileConfig>(t => t.IsActive).Select(t => t.ServerPath).Where(t => !string.IsNullOrWhiteSpace(t)))
                {
                    try { return GetPathInFolder(root, url); }
                    catch (ArgumentException) { }
                }
                // When no root contains the path, the first ArgumentException (from the
                // application directory) is rethrown.
                throw;
            }
        }

        /// <summary>
        /// 批量删除服务端文件
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public bool DeleteFile(ArrayList lst)
        {
            // Deletes each listed path relative to the base directory; missing files are skipped.
            try
            {
                for (int n = 0; n < lst.Count; n++)
                {
                    // Empty entries are skipped; a null entry throws on ToString and ends the loop
                    // through the catch.
                    if (lst[n].ToString() != "")
                    {
                        string fileName = GetPathInFolder("", lst[n].ToString());
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                }
                // Any exception, including a path outside the base directory, stops the loop and
                // returns false; files already deleted stay deleted.
                return true;
            }
            catch
            {
                return false;
            }
            
        }

        /// <summary>
        /// Returns one chunk of a file starting at seekBytes, so a caller can download a large file
        /// over several calls by feeding BytesReceived back in as the next seekBytes.
        /// </summary>
        public ReturnDownloadResponse DownFileToStream(string Url, long seekBytes, int readBytes = 0)
        {
            // Zero or negative chunk sizes fall back to 1024 bytes.
            if (!(readBytes > 0))
            {
                readBytes = 1024;
            }
            int bytesRead = 0;
            long fileLength = 0L;
            bool isComplete=false;
            try
            {
                using (FileStream fileStream = System.IO.File.Open(GetDownloadPath(Url),
                                       FileMode.Open,
                                       FileAccess.Read,
                                       FileShare.Read))
                {
                    fileLength = fileStream.Length;
                    Byte[] myByteArray = null;
                    // Example: file of 2500 bytes, 1024-byte chunks; at seek 2048 the read gets
                    // 452 bytes and BytesReceived becomes 2500 with IsComplete still false; the
                    // next call, at seek 2500, takes the else branch and reports complete.
                    if (seekBytes < fileLength)
                    {
                        // The buffer is always readBytes long, so on the last chunk only the first
                        // ReadNumber bytes hold data.
                        myByteArray = new Byte[readBytes];
                        fileStream.Seek(seekBytes, SeekOrigin.Begin);
                        bytesRead = fileStream.Read(myByteArray, 0, myByteArray.Length);
                        if (bytesRead <= 0) 
                        {
                            isComplete = true; 
                        }
                    }
                    else
                    {
                        // Nothing is read here; ReadBuffer stays null and ReadNumber is 0.
                        isComplete = true;
                    }
                    fileStream.Close();
                    fileStream.Dispose();
                    // Advances the offset by what was actually read, which may be less than
                    // readBytes near the end of the file.
                    seekBytes += bytesRead;
                    return new ReturnDownloadResponse
                    {
                        BytesReceived = seekBytes,
                        ReadBuffer = myByteArray,
                        IsComplete = isComplete,
                        ReadNumber = bytesRead,
                        TotalBytesToReceive = fileLength
                    };
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex.Message);
                // Failures, including a path outside every allowed root, return null, so callers
                // must check before reading the response.
                return null;
            }
        }

        /// <summary>
        /// Whole-file form of the download, resolved through the same allowed roots; returns null
        /// on any failure.
        /// </summary>
        public byte[] DownFileToStream(string Url)
        {
            try
            {
                using (FileStream fileStream = System.IO.File.Open(GetDownloadPath(Url),
                                       FileMode.Open,
                                       FileAccess.Read,
                                       FileShare.Read))
                {
                    Byte[] myByteArray = new Byte[fileStream.Length];
                    fileStream.Read(myByteArray, 0, myByteArray.Length);
                    fileStream.Close();
                    fileStream.Dispose();
                    return myByteArray;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex.Message);
                return null;
            }
        }

        #region 获取所有病人列表
        /// <summary>
        /// ID 0 returns every active, non-hidden patient; any other value returns that patient only
        /// if active and not hidden.
        /// </summary>
        public List<BsPatient> GetAllPatientList(int ID)
        {
            List<BsPatient> lstPatientReturn = new List<BsPatient>();
            // The projection loads only the listed columns; PyCode and WbCode start empty because
            // they are computed in memory afterwards.
            IQueryable<BsPatient> qPatient = DataRepository.GetQueryable<BsPatient>().Where(patient => patient.IsHide == false && patient.IsActive && ((ID == 0) || (patient.ID == ID)))
                .Select(patient =>
                    new BsPatient
                    {
                        ID = patient.ID,
                        CardNo = patient.CardNo,
                        Name = patient.Name,
                        Sex = patient.Sex,
                        Mobile = patient.Mobile,
                        Phone=patient.Phone,
                        BirthDate=patient.BirthDate,
                        AddressHome=patient.AddressHome,
                        PyCode = "",
                        WbCode = "",
                        IsActive = patient.IsActive
                    }
                    );

            lstPatientReturn = qPatient.ToList();

            if (lstPatientReturn.Count > 0)
            {
                // Newest patients (highest ID) come first.
                lstPatientReturn = lstPatientReturn.OrderByDescending(t => t.ID).ToList();

                foreach (var item in lstPatientReturn)
                {
                    // Both codes are derived from the name with the PyWbHelper six-code helpers
                    // after the rows are loaded.
                    item.PyCode = PyWbHelper.SixBitPYCode(item.Name);
                    item.WbCode = PyWbHelper.SixBitWBCode(item.Name);
                }
            }
            else
                lstPatientReturn = new List<BsPatient>();
            return lstPatientReturn;
        } 
        #endregion

        #region 录音文件路径(7.录音文件存储-->修改成服务器)
        /// <summary>
        /// 录音文件[8.病历录音-->修改成服务端]
        /// </summary>
        /// <param name="EmrId"></param>
        /// <returns></returns>
        public ArrayList GetVoiceLst(string EmrId)
        {
            // Lists full paths of the recordings that belong to one record; a null return means
            // the directory could not be read or created.
            try
            {
            ArrayList lst = new ArrayList();
            string dirPath = @"VoiceFileServer\";
            // A missing folder is created and an empty list returned, since a new folder has no
            // files.
            if (!System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + dirPath))
            {
                System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + dirPath);
                return new ArrayList();
            }

            string[] files = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + dirPath);
            for (int i = 0; i < files.Length; i++)
            {
                // The file name is the text after the last backslash, compared against the record
                // id by IsFileOfEmr.
                if (IsFileOfEmr(files[i].Split('\\')[files[i].Split('\\').Length - 1], EmrId))
                {
                    lst.Add(files[i]);
                }
            }
            return lst;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 文件名是否属于该病历：以病历号开头，且其后不再紧跟数字（病历 12 不含 123 的文件）
        /// </summary>
        private static bool IsFileOfEmr(string fileName, string EmrId)
        {
            // Example with EmrId "12": "12", "12_a.wav" and "12.wav" match; "123.wav" does not,
            // because a digit follows the id, and "1.wav" does not start with "12".
            return fileName.StartsWith(EmrId.ToString()) && (fileName.Length == EmrId.Length || !char.IsDigit(fileName[EmrId.Length]));
        }

        #region 视频文件路径(7.病历录像存储-->)
        /// <summary>
        /// 视频文件
        /// </summary>
        /// <param name="EmrId"></param>
        /// <returns></returns>
        public ArrayList GetVideoLst(string EmrId)
        {
            // Same listing as GetVoiceLst over VideoFileServer\, but without a catch, so directory
            // errors reach the caller.
            ArrayList lst = new ArrayList();
            string dirPath = @"VideoFileServer\";
            if (!System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + dirPath))
            {
                System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + dirPath);
                return new ArrayList();
            }

            string[] files = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + dirPath);
            for (int i = 0; i < files.Length; i++)
            {
                if (IsFileOfEmr(files[i].Split('\\')[files[i].Split('\\').Length - 1], EmrId))
                {
                    lst.Add(files[i]);
                }
            }
            return lst;
        }
        #endregion

        /// <summary>
        /// 生成流水号
        /// </summary>
        /// <param name="sequenceName"></param>
        /// <param name="dynamicContent"></param>
        /// <returns></returns>
        public string GenernateSequenceNo(string sequenceName, string dynamicContent)
        {
            // Asks the getsequence procedure for the next number and returns the first column of
            // its first row as text.
            try
            {
                string sql = @"begin
                         getsequence(v_sequencename => :v_sequencename,
                          v_dynamiccontent => :v_dynamiccontent,
                          cv_1 => :cv_1);
                        end;";
                var sqlHelper = DataRepository.SqlHelper;
                sqlHelper.AddParameter(":v_sequencename", sequenceName);
                sqlHelper.AddParameter(":v_dynamiccontent", dynamicContent);
                sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）


                DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
                // An empty result throws on Rows[0] and gives "" through the catch; a database
                // null comes back as DBNull, whose ToString is also "".
                object result = dt.Rows[0][0];
                return result == null ? "" : result.ToString();
            }
            catch (Exception)
            {
                // Every failure is reported only as an empty string, so an empty result is the
                // only failure signal.
                return "";
            }
        }

        /// <summary>
        /// 根据科室获取流水号
        /// </summary>
        /// <param name="sequenceName"></param>
        /// <param name="dynamicContent"></param>
        /// <param name="locationid"></param>
        /// <returns></returns>
        public string GenernateSequenceNoLoactionID(string sequenceName, string dynamicContent, int locationid)
        {
            // Same as GenernateSequenceNo but also passes a location id, so the procedure can keep
            // separate numbering by location.
            try
            {
                string sql = @"begin
                         GETSEQUENCEBYLoactionID(v_sequencename => :v_sequencename,
                          v_dynamiccontent => :v_dynamiccontent,
                            v_locationid => :v_locationid,
                          cv_1 => :cv_1);
                        end;";
                var sqlHelper = DataRepository.SqlHelper;
                sqlHelper.AddParameter(":v_sequencename", sequenceName);
                sqlHelper.AddParameter(":v_dynamiccontent", dynamicContent);
                sqlHelper.AddParameter(":v_locationid", locationid);
                sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）


                DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
                object result = dt.Rows[0][0];
                return result == null ? "" : result.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }


        /// <summary>
        /// 生成账单序列号  序列号规则（按科室获取）
        /// </summary>
        /// <param name="sequenceName"></param>
        /// <param name="dynamicContent"></param>
        /// <returns></returns>
        public string GenernateBillSequenceNo(string sequenceName, string dynamicContent)
        {
            // Same pattern using the getbillsequence procedure.
            try
            {
                string sql = @"begin
                         getbillsequence(v_sequencename => :v_sequencename,
                          v_dynamiccontent => :v_dynamiccontent,
                          cv_1 => :cv_1);
                        end;";
                var sqlHelper = DataRepository.SqlHelper;
                sqlHelper.AddParameter(":v_sequencename", sequenceName);
                sqlHelper.AddParameter(":v_dynamiccontent", dynamicContent);
                sqlHelper.AddOutParameter(":cv_1", (int)DataBaseType.Cursor);//游标参数需要和存储过程一致*/ （必须有）


                DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);
                object result = dt.Rows[0][0];
                return result == null ? "" : result.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        #region 六月一号新添加预约挂号短信接口
        /// <summary>
        /// 发送短信 本应用统一调用接口
        /// </summary>
        /// <param name="phone">收件人手机号</param>
        /// <param name="content">内容</param>
        /// <param name="sign">短信签名</param>
        /// <returns></returns>
        public ReturnValue SendMessage(string phone, string content, string sign)
        {
            // Sends a message through ShortMessage; ErrorCode 0 means sent, -1 means refused or
            // failed, with ErrorMsg explaining which.
            ReturnValue rtn = new ReturnValue();
            try
            {
                // The signature is appended in 【】 brackets, e.g. content "Hi" and sign "Clinic"
                // become "Hi【Clinic】".
                content += string.Format("【{0}】", sign);
                bool bSuccess = ShortMessage.SendMessage(phone, content);
                if (bSuccess) rtn.ErrorCode = 0;
                else
                {
                    rtn.ErrorCode = -1; rtn.ErrorMsg = "短信发送失败！";
                }
                return rtn;
            }
            catch (Exception ex)
            {
                rtn.ErrorCode = -1;
                rtn.ErrorMsg = ex.Message;
                return rtn;
            }
        }
        #region 根据Appkey（签名）获取余额
        /// <summary>
        /// 根据Appkey（签名）获取余额
        /// </summary>
        /// <returns></returns>
        public ReturnValue GetMessageBalance()
        {
            ReturnValue rtn = new ReturnValue();
            try
            {
                // The balance is placed in Returns as-is; on failure Returns is set to an empty
                // string.
                rtn.Returns = ShortMessage.GetBalance();
                rtn.ErrorCode = 0;
                return rtn;
            }
            catch (Exception ex)
            {
                rtn.ErrorCode = -1;
                rtn.ErrorMsg = ex.Message;
                rtn.Returns = "";
                return rtn;
            }
        }
        #endregion
        #endregion

        #region 六月五号新添加计划任务调度接口
        /// <summary>
        /// 删除定时任务表
        /// </summary>
        /// <param name="timingSendTask"></param>
        /// <returns></returns>
        public ReturnValue DelectTask(TimingSendTask timingSendTask)
        {
            // Deletes a scheduled task and its messages inside one Commit, so either both deletes
            // apply or the error is reported.
            ReturnValue rtn;
            rtn = new ReturnValue();
            rtn.ErrorCode = -1;
            Action OptFunctionResult = () =>
                                       {
                                           // A task with no positive ID makes the commit do
                                           // nothing, yet the call still reports ErrorCode 0.
                                           if (timingSendTask.ID > 0)
                                           {
                                               //删除定时任务表
                                               this.Delete<TimingSendTask>(t => t.ID == timingSendTask.ID, false);
                                               //删除定时消息表
                                               this.Delete<TimingMessage>(t => t.TaskID == timingSendTask.ID, false);
                                           }
                                       };
            try
            {
                // The lambda runs inside the base class commit; the delete calls pass false, and
                // only the commit step is relied on to complete the work.
                base.Commit(OptFunctionResult);
                rtn.ErrorCode = 0;
            }
            catch (Exception e)
            {
                rtn.ErrorCode = -1;
                rtn.ErrorMsg = e.Message;
            }

            return rtn;
        }
        #endregion

        #region 六月十号添加PM记录单
        /// <summary>
        /// 根据病人的修改时间，拿到病人的文件列表
        /// </summary>
        /// <param name="patID"></param>
        /// <returns></returns>
        public ReturnValue GetFileInfoListByPatID(int patID)
        {
            // Collects report files for a patient: it first copies new files from intranet shares
            // into each server path, then lists everything found under those server paths.
            ReturnValue rtn = new ReturnValue();
            rtn.ErrorCode = 0;
            rtn.ErrorMsg = "";
            // A non-positive patID returns ErrorCode 0 with Returns left unset.
            if (patID > 0)
            {
                try
                {
                    PMFileReturnValue fileReturnValue = new PMFileReturnValue();
                    var lstFileCfg = base.GetList<BsFileConfig>(t => t.IsActive);
                    if (lstFileCfg.Count > 0)
                    {
                        var patModel = base.GetModelByID<BsPatient>(patID);
                        foreach (var item in lstFileCfg)
                        {
                            //除读取的文件类型
                            //0：内网共享文件；1:ftp服务器文件；2:创新影像服务
                            if (item.LinkType == 0)
                            {
                                try
                                {

                                    // Impersonates the configured share user before reading the
                                    // share; a false result skips this config without an error.
                                    var userAuth = ShareFileHelper.Authentication.impersonateValidUser(item.UserName, item.FilePath, item.UserPassword);
                                    if (userAuth)
                                    {
                                        // Only files on the share that GetFileList matches to the
                                        // patient's name and sex are candidates for copying.
                                        var lst = ShareFileHelper.GetFileList(item.FilePath, patModel.Name, Utilities.Common.GetSex(patModel.Sex));
                                        var serverlst = ShareFileHelper.GetFileList(item.ServerPath + "\\PatientFile\\" + patID + "\\ReportFile");
                                        foreach (var serveritem in lst)
                                        {
                                            // A file is copied only when the server has no file of
                                            // the same name at least as new; e.g. a share copy
                                            // edited after the server copy is copied again.
                                            if (!serverlst.Any(t => t.Name == serveritem.Name && t.LastWriteTime >= serveritem.LastWriteTime))
                                                ShareFileHelper.CopyFile(serveritem.DirectoryName, item.ServerPath + "\\PatientFile\\" + patID + "\\ReportFile", serveritem.Name);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors for one share are appended to ErrorMsg while
                                    // ErrorCode stays 0, so the other configs are still processed
                                    // and listed.
                                    rtn.ErrorCode = 0;
                                    rtn.ErrorMsg += ex.Message;
                                }
                                //获取该路径的所有文件，过滤名字包含 病人姓名及性别的文件集合
                            }
                            else if (item.LinkType == 1)
                            {
                                continue;
                            }
                            else if (item.LinkType == 2)
                            {
                                continue;
                            }
                        }
                    }

                    // Collects the distinct ServerPath values of the active configs; with no
                    // configs at all, the base directory is used instead.
                    var fileCfgSavePath = Extension.CopyTo<BsFileConfig>(lstFileCfg, "ServerPath").Distinct().ToList();
                    if (fileCfgSavePath.Count == 0)
                    {
                        fileCfgSavePath.Add(AppDomain.CurrentDomain.BaseDirectory);
                    }



                    foreach (var item in fileCfgSavePath)
                    {
                        var path = item;
                        // A blank ServerPath also falls back to the base directory.
                        if (string.IsNullOrWhiteSpace(item)) path = AppDomain.CurrentDomain.BaseDirectory;
                        // Files come from <server path>\PatientFile\<patID>\ReportFile, the same
                        // folder the copy step writes to.
                        var lst = ShareFileHelper.GetFileList(path + "\\PatientFile\\" + patID + "\\ReportFile");
                        foreach (var servitem in lst)
                        {
                            FileInfoEx entity = new FileInfoEx();
                            entity.Name = servitem.Name;
                            entity.CreationTime = servitem.CreationTime;
                            entity.LastWriteTime = servitem.LastWriteTime;
                            entity.Length = servitem.Length;
                            entity.DirectoryName = servitem.DirectoryName;
                            fileReturnValue.FileList.Add(entity);
                        }
                    }
                    rtn.Returns = fileReturnValue;
                }
                catch (Exception ex)
                {
                    // A failure outside the per-share block, such as loading the patient or
                    // listing a folder, sets ErrorCode -1 and leaves Returns unset.
                    rtn.ErrorCode = -1;
                    rtn.ErrorMsg += ex.Message;
                }
            }
            return rtn;
        }

        /// <summary>
        /// 根据病人Id和病人挂号Id，拿到病人的文件列表
        /// </summary>
        /// <param name="patID"></param>
        /// <param name="mzregid"></param>
        /// <returns></returns>
        public ReturnValue GetFileInfoListByMzregID(int patID, int mzregid)
        {
            // Same as GetFileInfoListByPatID, including the copy step into the patient's
            // ReportFile folder, but the listing reads the registration subfolder
            // ReportFile\<mzregid>.
            ReturnValue rtn = new ReturnValue();
            rtn.ErrorCode = 0;
            rtn.ErrorMsg = "";
            if (patID > 0)
            {
                try
                {
                    PMFileReturnValue fileReturnValue = new PMFileReturnValue();
                    var lstFileCfg = base.GetList<BsFileConfig>(t => t.IsActive);
                    if (lstFileCfg.Count > 0)
                    {
                        var patModel = base.GetModelByID<BsPatient>(patID);
                        foreach (var item in lstFileCfg)
                        {
                            //除读取的文件类型
                            //0：内网共享文件；1:ftp服务器文件；2:创新影像服务
                            if (item.LinkType == 0)
                            {
                                try
                                {

                                    var userAuth = ShareFileHelper.Authentication.impersonateValidUser(item.UserName, item.FilePath, item.UserPassword);
                                    if (userAuth)
                                    {
                                        var lst = ShareFileHelper.GetFileList(item.FilePath, patModel.Name, Utilities.Common.GetSex(patModel.Sex));
                                        var serverlst = ShareFileHelper.GetFileList(item.ServerPath + "\\PatientFile\\" + patID + "\\ReportFile");
                                        foreach (var serveritem in lst)
                                        {
                                            if (!serverlst.Any(t => t.Name == serveritem.Name && t.LastWriteTime >= serveritem.LastWriteTime))
                                                ShareFileHelper.CopyFile(serveritem.DirectoryName, item.ServerPath + "\\PatientFile\\" + patID + "\\ReportFile", serveritem.Name);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    rtn.ErrorCode = 0;
                                    rtn.ErrorMsg += ex.Message;
                                }
                                //获取该路径的所有文件，过滤名字包含 病人姓名及性别的文件集合
                            }
                            else if (item.LinkType == 1)
                            {
                                continue;
                            }
                            else if (item.LinkType == 2)
                            {
                                continue;
                            }
                        }
                    }

                    var fileCfgSavePath = Extension.CopyTo<BsFileConfig>(lstFileCfg, "ServerPath").Distinct().ToList();
                    if (fileCfgSavePath.Count == 0)
                    {
                        fileCfgSavePath.Add(AppDomain.CurrentDomain.BaseDirectory);
                    }


                    foreach (var item in fileCfgSavePath)
                    {
                        var path = item;
                        if (string.IsNullOrWhiteSpace(item)) path = AppDomain.CurrentDomain.BaseDirectory;
                        // The copy step above writes to ReportFile itself, so files appear here
                        // only if they were placed in the registration subfolder some other way.
                        var lst = ShareFileHelper.GetFileList(path + "\\PatientFile\\" + patID + "\\ReportFile\\" + mzregid);
                        foreach (var servitem in lst)
                        {
                            FileInfoEx entity = new FileInfoEx();
                            entity.Name = servitem.Name;
                            entity.CreationTime = servitem.CreationTime;
                            entity.LastWriteTime = servitem.LastWriteTime;
                            entity.Length = servitem.Length;
                            entity.DirectoryName = servitem.DirectoryName;
                            fileReturnValue.FileList.Add(entity);
                        }
                    }
                    rtn.Returns = fileReturnValue;
                }
                catch (Exception ex)
                {
                    rtn.ErrorCode = -1;
                    rtn.ErrorMsg += ex.Message;
                }
            }
            return rtn;
        }
        #endregion

        #region 修改config配置文件
        /// <summary>
        /// Writes the current time, in seconds, into the UpdateTaskTimeStamp app setting of the
        /// TimingSendMessage.exe config under bin. Always returns true, including when that config
        /// file does not exist.
        /// </summary>
        public bool UpdateConfig()
        {
            string pathconfig = System.AppDomain.CurrentDomain.BaseDirectory + "bin\\TimingSendMessage.exe";
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(pathconfig);

            if (configuration.HasFile)
            {
                bool bhas = false;
                // Scans the keys, since reading a missing key through the indexer would give null
                // rather than a usable setting.
                foreach (var a in configuration.AppSettings.Settings.AllKeys)
                { if (a == "UpdateTaskTimeStamp") bhas = true; }
                if (!bhas)
                {
                    // A missing key is first added with a fixed value and saved; the call then
                    // repeats itself, and the second pass finds the key and overwrites it with the
                    // current timestamp.
                    configuration.AppSettings.Settings.Add("UpdateTaskTimeStamp", "1456301278");
                    configuration.Save();
                    ConfigurationManager.RefreshSection("appSettings");
                    UpdateConfig();
                }
                else
                {
                    int timestamp = ConvertDateTimeInt(DateTime.Now);
                    configuration.AppSettings.Settings["UpdateTaskTimeStamp"].Value = timestamp.ToString();
                    configuration.Save();
                    ConfigurationManager.RefreshSection("appSettings");
                }

            }
            return true;
        }
        private int ConvertDateTimeInt(System.DateTime time)
        {
            // Whole seconds from the local-time form of 1970-01-01 to the given time, truncated to
            // int.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (int)(time - startTime).TotalSeconds;
        }
        #endregion

        /// <summary>
        /// Lists files and folders in a directory, filtered to one patient's files when patId is
        /// positive; empty path means the bin folder under the base directory.
        /// </summary>
        public ReturnValue GetServerFileSystemList(int patId, string path)
        {
            ReturnValue rtn = new ReturnValue();
            rtn.ErrorCode = 0; rtn.ErrorMsg = "";
            try
            {
                string patName = ""; string patSex = "";
                if (patId>0)
                {
                    var patModel = base.GetModelByID<BsPatient>(patId);
                    patName = patModel.Name;
                    patSex = Utilities.Common.GetSex(patModel.Sex);
                }
                if (string.IsNullOrWhiteSpace(path)) path = System.AppDomain.CurrentDomain.BaseDirectory+@"bin";


                rtn.Returns = this.GetFileSystemList(path,patName,patSex);
            }
            catch (Exception ex)
            {
                rtn.ErrorCode = -1;
                rtn.ErrorMsg = ex.Message;
            }
            return rtn;
        }

        /// <summary>
        /// A missing directory gives an empty list; folders are always included, whatever the
        /// filters are.
        /// </summary>
        private List<FileSystemTempate> GetFileSystemList(string path,string patName="",string sex="")
        {
            List<FileSystemTempate> fileList = new List<FileSystemTempate>();

            DirectoryInfo theFolder = new DirectoryInfo(path);
            if (theFolder.Exists)
            {
                FileSystemInfo[] fileSystemInfos = theFolder.GetFileSystemInfos();
                foreach (FileSystemInfo fsi in fileSystemInfos)
                {
                    FileInfo fi = fsi as FileInfo;
                    if (fi != null)
                    {
                        // With no name and no sex every file is listed; with only a sex given, no
                        // file matches either branch and files are left out.
                        if (string.IsNullOrWhiteSpace(patName) && string.IsNullOrWhiteSpace(sex))
                        {
                            fileList.Add(this.GetFileSystemInfo(new FileInfo(fi.DirectoryName +"\\"+ fi.Name)));
                        }
                        else if(!string.IsNullOrWhiteSpace(patName))
                        {
                            // File names are split on '-': with patName "Lee" and sex "F",
                            // "Lee-F-scan.pdf" matches, while "Lee-M-scan.pdf" does not; with no
                            // sex, any name whose first segment is "Lee" matches.
                            var patInfoArr = fi.Name.Split('-');
                            if (string.IsNullOrWhiteSpace(sex)&& patInfoArr[0] == patName)
                            {
                                fileList.Add(this.GetFileSystemInfo(new FileInfo(fi.DirectoryName +"\\"+ fi.Name)));
                            }
                            else if (patInfoArr.Count() > 1 && patInfoArr[0] == patName && patInfoArr[1] == sex)
                            {
                                fileList.Add(this.GetFileSystemInfo(new FileInfo(fi.DirectoryName + "\\" + fi.Name)));
                            }
                        }
                    }
                    else
                    {
                        // fsi is typed as FileSystemInfo here, so the overload that marks IsFolder
                        // and keeps the full path is chosen.
                        fileList.Add(this.GetFileSystemInfo(fsi));
                    }
                }
            }
            return fileList;
        }


        /// <summary>
        /// File entries carry the size and keep the directory, not the full path, in FilePath.
        /// </summary>
        private FileSystemTempate GetFileSystemInfo(FileInfo fi)
        {
            return new FileSystemTempate
            {
                Name = fi.Name,
                CreationTime = fi.CreationTime,
                LastWriteTime = fi.LastWriteTime,
                Length = fi.Length,
                FilePath = fi.DirectoryName
            };
        }

        /// <summary>
        /// Folder entries have no Length and set FilePath to the folder's own full path.
        /// </summary>
        private FileSystemTempate GetFileSystemInfo(FileSystemInfo fsi)
        {
            return new FileSystemTempate
            {
                Name = fsi.Name,
                CreationTime = fsi.CreationTime,
                LastWriteTime = fsi.LastWriteTime,
                IsFolder = true,
                FilePath = fsi.FullName
            };
        }



        #region 获取待诊及接诊病人列表数据
        /// <summary>
        /// 获取待诊及接诊病人列表数据
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public List<OuHosInfoCache> SearchOuHosInfoByDate(DateTime beginDate, DateTime endDate)
        {
            // Joins registrations to their patients for registrations not hidden or cancelled, of
            // active non-hidden patients, registered between the two dates by calendar day,
            // inclusive at both ends.
            var enq = from hos in DataRepository.GetQueryable<OuHosInfo>()
                      join pat in DataRepository.GetQueryable<BsPatient>() on hos.PatId equals pat.ID
                      where hos.IsHide == false && hos.IsCancel == (int)EnumGblType.IsCancel.No &&
                      pat.IsActive == true && pat.IsHide == false &&
                      hos.RegTime.Date >= beginDate.Date && hos.RegTime.Date <= endDate.Date
                      select new
                      {
                          // The booking phone wins, then the patient's mobile, then the patient's
                          // phone.
                          ID = hos.ID,
                          MzRegNo = string.IsNullOrEmpty(hos.MzRegNo) == true ? "" : hos.MzRegNo,
                          PatId = hos.PatId,
                          CardNo = pat.CardNo,
                          PatName = pat.Name,
                          RegTime = hos.RegTime,
                          Sex = pat.Sex,
                          RegAge = pat.Age.ToString(),
                          BookingTel = string.IsNullOrWhiteSpace(hos.BookingTel) ? (string.IsNullOrWhiteSpace(pat.Mobile) ? pat.Phone : pat.Mobile) : hos.BookingTel,//病人可与用户电话不一致，优先用挂号病人管理列表的电话信息
                          DoctorId = hos.DoctorId,
                          LocationId = hos.RegDept
                      };
            // Projects into the cache type and loads the rows; PyCode and WbCode are then filled
            // in memory from the patient name.
            var list = enq.Select(p => new OuHosInfoCache
            {
                ID = p.ID,
                MzRegNo = p.MzRegNo,
                PatId = p.PatId,
                CardNo = p.CardNo,
                PatName = p.PatName,
                RegTime = p.RegTime,
                Sex = p.Sex,
                RegAge = p.RegAge,
                BookingTel = p.BookingTel,
                DoctorId = p.DoctorId,
                LocationId = p.LocationId
            }).ToList();
            foreach (var item in list)
            {
                item.PyCode = PyWbHelper.SixBitPYCode(item.PatName);
                item.WbCode = PyWbHelper.SixBitWBCode(item.PatName);
            }
            return list;
        }
        #endregion

        #region webapp发起请求
        /// <summary>
        /// webapp发起请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public ReturnValue AppPost(string url,string jsonData)
        {
            ReturnValue rtn = new ReturnValue();
            try
            {
                // Forwards the JSON to AppAPI.Post; the result code, error code and source payload
                // are copied into ErrorCode, WarningMsg and Returns.
                ReturnResult result = AppAPI.Post( url, jsonData);

                

                rtn.ErrorCode = result.resultCode;
                rtn.WarningMsg = result.errCode;
                rtn.Returns = result.source;

                
            }
            catch (Exception ex)
            {
                // Transport or other exceptions become ErrorCode -1 with the exception message.
                rtn.ErrorCode = -1;
                rtn.ErrorMsg = ex.Message;
            }
            return rtn;
        }
        #endregion
    }
}
