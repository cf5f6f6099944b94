/*
 * Maps rows of the DM_Provider table through ORM attributes: a provider keyed by Code, with a
 * comment and a MigrationType.
 */
using System;
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.DataEngine7.DataMigration;
namespace Obmetra.DataEngine7.Entity
{
    [Obmetra.FrameWork7.Services.ORM.Entity("DM_Provider")]
    public class ProviderEntity
    {
        [Field(("Code"), IsPrimaryKey = true)]
        public string Code { get; set; }

        [Field(("Comment"))]
        public string Comment { get; set; }

        [Field(("Type"))]
        public MigrationType Type { get; set; }
    }
}
