/*
 * Holds a plan and its list of migration objects and runs them in list order, gathering one result
 * string. Execute looks each listed object up again by its code through MigrationManage and runs
 * the fetched object, so a list entry only needs a valid MigrObjCode. A failure in one object is
 * caught and recorded, and the loop goes on with the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obmetra.DataMigration.Core.Util;
namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 迁移计划
    /// </summary>
    public class MigrationPlan
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MigrationPlan()
        {
            // A new plan carries its creation time and an empty, non-null object list.
            cDatetime = DateTime.Now;
            Objects = new List<MigrationObject>();
        }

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
        private DateTime _cDatetime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime cDatetime
        {
            get { return _cDatetime; }
            set { _cDatetime = value; }
        }
        private List<MigrationObject> _Objects;
        /// <summary>
        /// 迁移计划包含的迁移项
        /// </summary>
        public List<MigrationObject> Objects
        {
            get { return _Objects; }
            set { _Objects = value; }
        }

        /// <summary>
        /// 执行迁移项
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            string res = string.Empty;
            if (this.Objects != null)
            {
                // An empty list gives the result "迁移计划为空"; a null list gives an empty string.
                if (Objects.Count < 1)
                {
                    res += "迁移计划为空";
                }
                foreach (MigrationObject migrObject in Objects)
                {
                    MigrationManage migrManage = new MigrationManage();
                    MigrationObject mo = migrManage.GetMigration(migrObject.MigrObjCode);
                    if (mo == null)
                    {
                        // This message has no trailing space, so it runs straight into the next
                        // object's text; the final Trim removes only outer spaces.
                        res += "迁移项" + migrObject.MigrObjCode + "不存在";
                        continue;
                    }
                    try
                    {
                        // Example: two objects returning "A" and "B" build "A B " in the loop,
                        // which is trimmed to "A B".
                        res += mo.Execute() + " ";
                    }
                    catch (Exception ex)
                    {
                        // The failure and its message are added to the result, followed by the log
                        // hint.
                        res += "迁移项" + migrObject.MigrObjCode + "执行失败:" + ex.Message;
                        res += ",详细信息请看数据迁移日志 ";
                    }
                }
            }
            return res.Trim();
        }
    }
}
