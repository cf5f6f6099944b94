using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Util
{
    /// <summary>
    /// 数据迁移公共方法：迁移配置库（计划、迁移项、锁、日志）的访问
    /// </summary>
    public static class MigrationCommon
    {
        /// <summary>
        /// 迁移配置库的连接键
        /// </summary>
        public const string DbKey = "Obmetra.DataMigration";

        /// <summary>
        /// 迁移配置库的访问入口
        /// </summary>
        public static IDbProvider GetDbProvider()
        {
            return DbProviderManager.GetDbProvider(DbKey);
        }

        /// <summary>
        /// 迁移配置库中实体的数据访问层
        /// </summary>
        public static IDal<T> GetDal<T>() where T : class
        {
            return GetDbProvider().GetDal<T>();
        }

        /// <summary>
        /// 首次读取时按条件取出一个实体（实体的关联属性用）
        /// </summary>
        public static T LazyGet<T>(ref T item, Expression<Func<T, bool>> where) where T : class
        {
            if (item == null)
                item = GetDal<T>().Get(where, false);
            return item;
        }

        /// <summary>
        /// 首次读取时按条件取出实体列表（实体的关联属性用）
        /// </summary>
        public static List<T> LazyList<T>(ref List<T> list, Expression<Func<T, bool>> where) where T : class
        {
            if (list == null)
                list = GetDbProvider().GetQuery<T>().Where(where).ToList();
            return list;
        }
    }
}
