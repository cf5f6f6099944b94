/*
 * Describes one migration plan as a row of the DM_MigrationPlan table through ORM attributes, with
 * MigrPlanCode as the primary key plus a comment and a creation time. Objects accepts a list of
 * migration objects but has no getter.
 */
using Obmetra.FrameWork7.Services.ORM;
using System;
using System.Collections.Generic;

namespace Obmetra.DataMigration.Core.Entity
{
    [EntityAttribute("DM_MigrationPlan")]
    public class MigrationPlanEntity
    {
        public MigrationPlanEntity()
        {
            // Defaults the creation time to the local clock (not UTC); any later assignment to
            // CDateTime replaces it.
            this.CDateTime = DateTime.Now;
        }

        private List<MigrationObjectEntity> _objects;

        private string migrPlanCode;


        /// <summary>
        /// 编码
        /// </summary>
        [Field("MigrPlanCode", IsPrimaryKey = true)]
        public string MigrPlanCode
        {
            get { return this.migrPlanCode; }
            set { this.migrPlanCode = value; }
        }


        private string comment;

        /// <summary>
        /// 备注
        /// </summary>
        [Field("Comment")]
        public string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }

        private DateTime cDateTime;

        /// <summary>
        /// 创建时间
        /// </summary>
        [Field("CDateTime")]
        public DateTime CDateTime
        {
            get { return this.cDateTime; }
            set { this.cDateTime = value; }
        }


        /// <summary>
        /// Write-only and, unlike the properties above, has no Field attribute; the list is kept by
        /// reference in _objects.
        /// </summary>
        public List<MigrationObjectEntity> Objects
        {
            set
            {
                _objects = value;
            }
        }
    }
}
