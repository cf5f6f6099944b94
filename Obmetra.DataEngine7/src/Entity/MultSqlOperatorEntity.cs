/*
 * Maps a row of DM_MultSqlOperator and lazily attaches its child rows. On first read, Tables and
 * Ralations each load the SqlTableMappingEntity or RalationDetailEntity rows whose OperatorCode
 * equals this Code, through MigrationCommon.GetDbProvider(), and cache the list in a field. Code
 * must therefore be set before either list is read.
 */
using Obmetra.DataEngine7.DataMigration;
using Obmetra.FrameWork7.Services.ORM;
using System.Collections.Generic;
using System.Linq;

namespace Obmetra.DataEngine7.Entity
{
    [Entity("DM_MultSqlOperator")]
    public class MultSqlOperatorEntity
    {
        private string _code;

        [Field("Code", IsPrimaryKey = true)]
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        private string _dbkey;
        [Field("DbKey")]
        public string DbKey
        {
            get
            {
                return this._dbkey;
            }
            set
            {
                this._dbkey = value;
            }
        }

        private string _primaryTable;
        [Field("PrimaryTable")]
        public string PrimaryTable
        {
            get
            {
                return this._primaryTable;
            }
            set
            {
                this._primaryTable = value;
            }
        }

        private string _primaryField;
        [Field("PrimaryField")]
        public string PrimaryField
        {
            get
            {
                return this._primaryField;
            }
            set
            {
                this._primaryField = value;
            }
        }

        /// <summary>
        /// Null means the list is not loaded yet; an empty result is still a non-null list, so it
        /// is cached and no second query runs.
        /// </summary>
        private IList<SqlTableMappingEntity> _tables=null;
        public IList<SqlTableMappingEntity> Tables
        {
            get {
                // After Code changes, a read still returns the list cached for the old Code;
                // assigning null through the setter forces a fresh query on the next read.
                if (_tables == null)
                {
                    _tables = MigrationCommon.GetDbProvider().GetQuery<SqlTableMappingEntity>().Where(a=>a.OperatorCode==this.Code).ToList();
                }
                return _tables;
            }
            set
            {
                this._tables = value;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as Tables. Neither list property carries a Field attribute,
        /// unlike the column properties above.
        /// </summary>
        private IList<RalationDetailEntity> _ralations=null;
        public IList<RalationDetailEntity> Ralations
        {
            get {
                if(_ralations==null)
                {
                    _ralations = MigrationCommon.GetDbProvider().GetQuery<RalationDetailEntity>().Where(a => a.OperatorCode == this.Code).ToList();
                }
                return _ralations;
            }
            set
            {
                this._ralations = value;
            }
        }
    }
}
