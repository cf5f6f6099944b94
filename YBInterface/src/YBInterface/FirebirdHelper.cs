/*
 * Inserts every row of a DataTable into a named table through an ODBC command, building one
 * parameterized insert statement from the table's column names and binding each row's cells in
 * that same column order. Each statement's text is appended to a daily SQL log before it runs, and
 * a separate method writes exception chains to a system log. The command must already have a
 * usable connection. Its parameters are cleared when insertion ends, even if a row fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;

namespace YBInterface
{
    public class FirebirdHelper
    {
        /// <summary>
        /// 执行OdbcCommand命令（无返回）
        /// </summary>
        /// <param name="tableMain">DataTable数据表</param>
        /// <param name="odbcCommand">OdbcCommand命令</param>
        ///<param name="tableName">表名</param>
        public static void Execute(DataTable tableMain, OdbcCommand odbcCommand, string tableName)
        {
            // The column order fixes both the column clause and the parameter order, so the two
            // always line up.
            List<string> lstColumn = GetListColumn(tableMain, tableName);
            string strInsColumn = InsertColumn(lstColumn, tableName);//构造列
            try
            {
                foreach (DataRow dr in tableMain.Rows)
                {
                    // For columns A, NO, B this gives "insert into T(A,\"NO\",B)\n values ( ?,?,?
                    // )", with one placeholder per column.
                    odbcCommand.CommandText = string.Format("{0} {1}", strInsColumn, InsertValues(lstColumn, dr));
                    // Parameters are rebound for every row. AddValueParameters clears them first,
                    // so values from the previous row do not pile up.
                    AddValueParameters(odbcCommand, lstColumn, dr);
                    // The logged text holds only the ? placeholders, not the row's values.
                    RecordLog(odbcCommand.CommandText);
                    // An exception here ends the loop. Rows already executed are not undone by
                    // this method.
                    odbcCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                // Clearing here leaves no stale bindings on a command that the caller may reuse,
                // for example with ExecuteNonQuery.
                odbcCommand.Parameters.Clear();
            }
        }

        /// <summary>
        /// 按列顺序绑定行值参数
        /// </summary>
        private static void AddValueParameters(OdbcCommand odbcCommand, List<string> lstColumn, DataRow row)
        {
            // The clear is needed because the same command is reused for each row.
            odbcCommand.Parameters.Clear();
            foreach (string column in lstColumn)
            {
                // Every non-null value is sent as its ToString text, leaving type conversion to
                // the driver. A DBNull cell would give an empty string, which is why the null
                // check below tests IsNull.
                string value = row[column].ToString();
                OdbcParameter parameter = odbcCommand.CreateParameter();
                // A cell whose text is exactly "null" is sent as a database null. A DBNull cell
                // is sent as a database null as well.
                if (row.IsNull(column) || value == "null")
                    parameter.Value = DBNull.Value;
                else
                    parameter.Value = value;
                // ODBC parameters are positional: the nth parameter added fills the nth ?, and
                // parameter names play no part.
                odbcCommand.Parameters.Add(parameter);
            }
        }

        #region 得到列表
        /// <summary>
        /// lstColumn 存放列集合
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private static List<string> GetListColumn(DataTable table,string dataTableName)
        {
            List<string> lstColumn = new List<string>();
            foreach (DataColumn column in table.Columns)
            {
                // Names are taken in the DataTable's column order.
                lstColumn.Add(column.ColumnName);
            }
            return lstColumn;
        }
        #endregion

        #region InsertColumn()构造列
        /// <summary>
        /// 构造列
        /// </summary>
        /// <param name="lstColumn"></param>
        /// <returns></returns>
        private static string InsertColumn(List<string> lstColumn, string dataTableName)
        {
            StringBuilder strBui = new StringBuilder();
            foreach (string item in lstColumn)
            {
                // Only the exact name "NO" is double-quoted. Every other name is written as given,
                // unquoted.
                if (item == "NO")
                    strBui.AppendFormat(",\"{0}\"", item);//关键字加双引号
                else
                    strBui.AppendFormat(",{0}", item);
            }
            // This drops the leading comma. An empty column list would make Remove throw, because
            // the builder is then empty.
            strBui = strBui.Remove(0, 1);
            return string.Format("insert into {0}({1})\n", dataTableName, strBui.ToString());
        } 
        #endregion

        #region 构造值
        /// <summary>
        /// 构造值
        /// </summary>
        /// <param name="lstColumn">实体类属性集合</param>
        /// <param name="row">实体类</param>
        /// <returns></returns>
        private static string InsertValues(List<string> lstColumn,DataRow row)
        {
            StringBuilder strBui = new StringBuilder();
            strBui.AppendFormat("values ( ");
            foreach (string column in lstColumn)
            {
                strBui.Append("?,");
            }
            // This drops the trailing comma from the last "?,", turning "values ( ?,?," into
            // "values ( ?,? )".
            strBui = strBui.Remove(strBui.Length - 1, 1).Append(" )");//去掉最后一个字符
            return strBui.ToString();
        } 
        #endregion
        /// <summary>
        /// 执行旧新系统对照
        /// </summary>
        /// <param name="cmd"></param>
        public static int ExecuteNonQuery(OdbcCommand odbcCommand, string cmd)
        {
            // Replaces whatever text the command held and returns the driver's affected-row count.
            odbcCommand.CommandText = cmd;
            return odbcCommand.ExecuteNonQuery();
        }

        #region RecordLog（string sqlCommand）执行日志
        /// <summary>
        /// 执行日志
        /// </summary>
        /// <param name="sqlCommand"></param>
        public static void RecordLog(string sqlCommand)
        {
            // The file name carries the current date in yyyy-MM-dd form, so each day's statements
            // go to their own file in the startup folder.
            string files = string.Format(@"{0}\SQL{1}.log", Application.StartupPath, DateTime.Now.ToString("yyyy-MM-dd"));
            // FileMode.Append creates the file if it is missing. The file is opened and closed on
            // every call.
            using (FileStream fs = new FileStream(files, FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.WriteLine("----------------------------------");
                    sw.WriteLine(sqlCommand);
                    sw.WriteLine("----------------------------------");
                }
            }
        }
        #endregion

        #region RecordLog(Exception e)  日志记录
        /// <summary>
        /// 日志记录
        /// </summary>
        /// <param name="e">错误内容</param>
        public static void RecordLog(Exception e)
        {
            // Unlike the SQL log, all exceptions go to one undated file.
            using (FileStream fs = new FileStream(Application.StartupPath + "\\System.log", FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.WriteLine("----------------------------------");
                    StringBuilder strBui = new StringBuilder();
                    CatchMessage(strBui, e);
                    sw.WriteLine(strBui.ToString());
                    sw.WriteLine("----------------------------------");
                }
            }
        }
        #endregion

        #region 根据异常信息构造异常信息
        /// <summary>
        /// 根据异常信息构造异常信息
        /// </summary>
        /// <param name="strBui"></param>
        /// <param name="ex"></param>
        private static void CatchMessage(StringBuilder strBui, Exception ex)
        {
            // Recursing before appending puts the innermost exception first and the outermost
            // last. For a chain A→B→C the order is C, B, A, and each level that has an inner
            // exception adds a blank line before it.
            if (ex.InnerException != null)
            {
                strBui.AppendLine();
                CatchMessage(strBui, ex.InnerException);
            }
            strBui.AppendLine("异常信息：");
            strBui.AppendLine(ex.Message);
            strBui.AppendLine("异常信息来源：");
            strBui.AppendLine(ex.StackTrace);
        }
        #endregion
    }
}
