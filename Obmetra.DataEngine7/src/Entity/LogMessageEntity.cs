/*
 * Maps one log message to the DM_LogMessage table through the ORM Entity and Field attributes,
 * binding each property to the column named in its Field attribute, with KeyId as the primary key.
 */
using Obmetra.FrameWork7.Services.ORM;
using System;

namespace Obmetra.DataEngine7.Entity
{
    [Entity("DM_LogMessage")]
    public class LogMessageEntity
    {
        private string _keyid;
        /// <summary>
        /// 消息Keyid
        /// </summary>
        [Field("KeyId",IsPrimaryKey=true)]
        public string KeyId
        {
            get { return this._keyid; }
            set { this._keyid = value; }
        }

        /// <summary>
        /// RunId is a plain column, and no link to other tables is declared for it here.
        /// </summary>
        private string _runid;
        /// <summary>
        /// 迁移批次标记
        /// </summary>
        [Field("RunId")]
        public string RunId
        {
            get { return this._runid; }
            set { this._runid = value; }
        }

        private string _message;
        /// <summary>
        /// 记录消息内容
        /// </summary>
        [Field("Message")]
        public string Message
        {
            get { return this._message; }
            set { this._message = value; }
        }

        /// <summary>
        /// OpTime is non-nullable, so it holds DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _optime;
        /// <summary>
        /// 操作时间
        /// </summary>
        [Field("OpTime")]
        public DateTime OpTime
        {
            get { return this._optime; }
            set { this._optime = value; }
        }
    }
}
