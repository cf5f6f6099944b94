/*
 * Carries the arguments for a data migration call: the source table names, the migration type, and
 * a list of policies applied before and after persistence. Members are plain get/set wrappers over
 * private fields, with no validation.
 */
using System.Collections.Generic;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 数据迁移接口的参数类
    /// </summary>
    public class ProviderArgs
    {
        private string _code;
        private string _comment;
        private MigrationType _type;
        /// <summary>
        /// Starts as an empty list, so Policys is non-null unless a caller assigns null.
        /// </summary>
        private IList<IPolicy> _policys = new List<IPolicy>();

        /// <summary>
        /// 源表物理名称
        /// </summary>
        public string Code { get { return _code; } set { _code = value; } }

        /// <summary>
        /// 源表中文名称
        /// </summary>
        public string Comment { get { return _comment; } set { _comment = value; } }

        public MigrationType Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// 数据迁移业务应用持久层前后的数据处理策略
        /// </summary>
        public IList<IPolicy> Policys { get { return _policys; } set { _policys = value; } }
    }
}
