/*
 * Holds the outcome of a call: an error message, a warning message, an error code and a returned
 * object. Each is a plain property over a private field with no checks, so callers can set and
 * read them in any order.
 */
using System;

namespace AlneDor.Model.Parameter
{
    [Serializable]
    public class ReturnValue
    {
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get { return this._errorMsg; }
            set { this._errorMsg = value; }
        }
        
        /// <summary>
        /// 警告信息
        /// </summary>
        public string WarningMsg
        {
            get { return this._warningMsg; }
            set { this._warningMsg = value; }
        }
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode
        {
            get { return this._errorCode; }
            set { this._errorCode = value; }
        }
        /// <summary>
        /// 返回对象。当返回多个值时返回结果集
        /// </summary>
        public object Returns
        {
            get { return this._returns; }
            set { this._returns = value; }
        }

        private string _errorMsg = string.Empty;
        private string _warningMsg = string.Empty;
        /// <summary>
        /// Starts at -1 rather than 0 until a caller sets it.
        /// </summary>
        private int _errorCode = -1;
        /// <summary>
        /// Starts as a new empty object, so Returns is not null by default.
        /// </summary>
        private object _returns = new object();
    }

}
