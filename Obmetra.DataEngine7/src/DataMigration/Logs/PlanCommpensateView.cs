/*
 * Holds one record of run, plan, timing, key, operator, SQL, XML and table values. Each public
 * property only reads and writes its own private field.
 */
namespace Obmetra.DataEngine7.DataMigration.Logs
{
    using System;

    public class PlanCommpensateView
    {
        /// <summary>
        /// All string fields start as null, and no setter checks or trims its value, so callers
        /// must handle null for any property that was never assigned.
        /// </summary>
        private string _runid;

        private string _planCode;

        /// <summary>
        /// BeginTime is a non-nullable DateTime, so it reads as DateTime.MinValue until set, and an
        /// unset start cannot be told apart from that value.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// Unlike BeginTime this is nullable, so a record can carry a start with no end; HasValue
        /// stays false until EndTime is assigned.
        /// </summary>
        private DateTime? _endTime;

        private string _keyId;

        /// <summary>
        /// Kept as its own string, separate from KeyId; nothing in this class checks that it
        /// matches any other record's KeyId.
        /// </summary>
        private string _parentid;

        private string _operatorCode;

        /// <summary>
        /// Sql, Xml and XmlSchema are kept as raw text that the class neither parses nor validates,
        /// and XmlSchema is not tied to Xml here.
        /// </summary>
        private string _sql;

        private string _xml;

        private string _xmlschema;
        private string _tableName;

        public string RunId
        {
            get
            {
                return this._runid;
            }
            set
            {
                this._runid = value;
            }
        }
        public string PlanCode
        {
            get
            {
                return this._planCode;
            }
            set
            {
                this._planCode = value;
            }
        }
        public DateTime BeginTime
        {
            get
            {
                return this._beginTime;
            }
            set
            {
                this._beginTime = value;
            }
        }
        public DateTime? EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }
        public string KeyId
        {
            get
            {
                return this._keyId;
            }
            set
            {
                this._keyId = value;
            }
        }
        public string ParentId
        {
            get
            {
                return this._parentid;
            }
            set
            {
                this._parentid = value;
            }
        }
        public string OperatorCode
        {
            get
            {
                return this._operatorCode;
            }
            set
            {
                this._operatorCode = value;
            }
        }
        public string Sql
        {
            get
            {
                return this._sql;
            }
            set
            {
                this._sql = value;
            }
        }
        public string Xml
        {
            get
            {
                return this._xml;
            }
            set
            {
                this._xml = value;
            }
        }
        public string XmlSchema
        {
            get
            {
                return this._xmlschema;
            }
            set
            {
                this._xmlschema = value;
            }
        }
        public string TableName
        {
            get
            {
                return this._tableName;
            }
            set
            {
                this._tableName = value;
            }
        }
    }
}
