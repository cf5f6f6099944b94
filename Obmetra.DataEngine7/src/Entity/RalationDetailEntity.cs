/*
 * Maps a row of DM_RalationDetail that names a table and its foreign key field for one operator;
 * MultSqlOperatorEntity.Ralations loads these rows by matching their OperatorCode to its own Code.
 */
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.Entity
{
    [Entity ("DM_RalationDetail")]
    public class RalationDetailEntity
    {
        private string _keyId;
        /// <summary>
        /// 关联表ID
        /// </summary>
        [Field("KeyId",IsPrimaryKey=true)]
        public string KeyId
        {
            get { return this._keyId; }
            set { this._keyId = value; }
        }

        /// <summary>
        /// This value must equal the owning MultSqlOperatorEntity's Code, because the Ralations
        /// query filters on that equality; a row with any other value is not loaded into that list.
        /// </summary>
        private string _operatorCode;
        /// <summary>
        /// 数据迁移编号
        /// </summary>
        [Field("OperatorCode")]
        public string OperatorCode
        {
            get { return this._operatorCode; }
            set { this._operatorCode = value; }
        }

        private string _tableName;
        /// <summary>
        /// 表名
        /// </summary>
        [Field("TableName")]
        public string TableName
        {
            get { return this._tableName; }
            set { this._tableName = value; }
        }

        /// <summary>
        /// Holds the field name as text, and nothing in this class checks that it exists in
        /// TableName.
        /// </summary>
        private string _foreignKey;
        /// <summary>
        /// 引用主键的外健字段
        /// </summary>
        [Field("ForeignKey")]
        public string ForeignKey
        {
            get { return this._foreignKey; }
            set { this._foreignKey = value; }
        }

    }
}
