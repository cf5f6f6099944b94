/*
 * Base class for the insurance data classes, holding one helper that collects stored-procedure
 * parameters and runs commands. Subclasses add parameters one at a time and then call
 * ExecuteNonQuery or ExecuteReader, which hand the collected parameters to the helper. Parameters
 * must therefore be added before the call, on the same instance.
 */
using System.Data;
using AlneDor.Framework.Services;
using AlneDor.Config.Service;

namespace AlneDor.YBInterface
{
   public class YbCommonDAL:DBServiceBase
    {
       /// <summary>
        /// 获取ISqlHelper 实例
        /// </summary>
        public ISqlHelper SqlHelper
        {
            // Reads the helper from the inherited DataRepository on each access, separately from
            // the protected field below.
            get
            {
                ISqlHelper sqlHelper = DataRepository.SqlHelper;
                return sqlHelper;
            }
        }
        //数据访问层sqlhelper
        protected ISqlHelper _sqlHelper = DBClientService.DataRepository().SqlHelper;
        /// <summary>
        /// 清除参数集合
        /// </summary>
        public YbCommonDAL()
        {
            _sqlHelper.Parameters.Clear();
        }

        /// <summary>
        /// 为参数集合添加一个参数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public void AddParameter(string name, object value)
        {
            _sqlHelper.AddParameter(name, value);
        }
        /// <summary>
        ///  Command的ExecuteNonQuery方法执行后返回受影响的行数
        /// </summary>
        /// <returns></returns>
        public int ExecuteNonQuery(string v)
        {
            // An empty collection is passed as null; for example, a procedure with no inputs gets
            // null rather than a zero-length collection.
            if (_sqlHelper.Parameters.Count > 0)
                return _sqlHelper.ExecuteNonQuery(v, _sqlHelper.Parameters);
            else
                return _sqlHelper.ExecuteNonQuery(v, null);
        }

        /// <summary>
        /// Command的ExecuteReader方法执行后返回IDataReader接口
        /// </summary>
        /// <returns></returns>
        public IDataReader ExecuteReader(string v)
        {
            if(_sqlHelper.Parameters.Count>0)
                return _sqlHelper.ExecuteReader(v, _sqlHelper.Parameters);
            else
                return _sqlHelper.ExecuteReader(v, null);
        }
    }
}
