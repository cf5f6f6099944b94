/*
 * Maps rows of the DM_PlanLogType table through ORM attributes; each row, keyed by ID, pairs a
 * plan code with a LogType and a write flag, and all three are required.
 */
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.DataEngine7.DataMigration;

namespace Obmetra.DataEngine7.Entity
{
    [Obmetra.FrameWork7.Services.ORM.Entity("DM_PlanLogType")]
    public class PlanLogTypeEntity
    {
        [Field("ID", IsPrimaryKey = true)]
        public string ID
        {
            get;
            set;
        }
        [Field("PlanCode", CanNull = false)]
        public string PlanCode
        {
            get;
            set;
        }
        /// <summary>
        /// Only the enum and bool columns carry AutoConvert; their property names are lower-case
        /// while the column names stay capitalized.
        /// </summary>
        [Field("LogType", CanNull = false),AutoConvert()]
        public LogType logType
        {
            get;
            set;
        }
        [Field("IsWrite", CanNull = false),AutoConvert()]
        public bool isWrite
        {
            get;
            set;
        }
    }
}
