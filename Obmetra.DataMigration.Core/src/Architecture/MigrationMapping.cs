/*
 * Plain data holder pairing a migration plan code with its comment text, each kept in a backing
 * field and exposed through a get/set property with no checks.
 */
namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 主表和子表映射
    /// </summary>
    public class MigrationMapping
    {
        private string _migrPlanCode;
        /// <summary>
        /// 迁移编码，来源于MigrationEngine中Migration.xml文件中Plan节点的attrCode属性
        /// </summary>
        public string migrPlanCode
        {
            get { return _migrPlanCode; }
            set { _migrPlanCode = value; }
        }
        private string _planComment;
        /// <summary>
        /// 迁移说明,来源于MigrationEngine中Migration.xml文件中Plan节点的attrComment属性
        /// </summary>
        public string planComment
        {
            get { return _planComment; }
            set { _planComment = value; }
        }
    }
}
