/*
 * Creates the provider and the operator for a MigrationType, with single and multiple variants for
 * SQL Server and Oracle. It also creates a policy from a type name by reflection. Any other
 * MigrationType yields null from both switches, so callers must check the result.
 */
using System;
using Obmetra.DataEngine7.DataMigration.OracleMigration;
using Obmetra.DataEngine7.DataMigration.SqlServerMigration;

namespace Obmetra.DataEngine7.DataMigration
{
    public class MigrationFactory
    {
        #region 公开的方法
         public static IPolicy GetPolicy(string typeName)
        {
            // Type.GetType returns null when the name cannot be resolved, and CreateInstance then
            // throws. The type needs a public parameterless constructor, and a type that is not an
            // IPolicy fails the cast with InvalidCastException.
            return (IPolicy)Activator.CreateInstance(Type.GetType(typeName));
        }

         public static IDataProvider GetProvider(MigrationType type)
         {
             switch (type)
             {
                 case MigrationType.SqlServer:
                     return new SqlServerProvider();
                 case MigrationType.MultipleSqlServer:
                     return new MultSqlServerProvider();
                 case MigrationType.Oracle:
                     return new OracleProvider();
                 case MigrationType.MultipleOracle:
                     return new MultOracleProvider();
                 default:
                     // Unknown types return null rather than throwing.
                     return null;
             }
         }

         public static IDataOperator GetOperator(MigrationType type)
         {
             switch (type)
             {
                 case MigrationType.SqlServer:
                     return new SqlServerOperator();
                 case MigrationType.MultipleSqlServer:
                     return new MultSqlServerOperator();
                 case MigrationType.Oracle:
                     return new OracleOperator();
                 case MigrationType.MultipleOracle:
                     return new MultOracleOperator();
                 default:
                     return null;
             }
         }

        #endregion
    }
}
