/*
 * Fluent mapping that binds each log entity property to a named column of one table in the ORM
 * schema, with LogID as the key.
 */
using ELinq;
using ELinq.Mapping.Fluent;
using Logger;

namespace LogOracleContext
{
    public class LogMaping : ClassMap<LogEntity>
    {
        public LogMaping()
        {
            TableName("LORVIRA_LOG").Schema("ORM");
            // Id marks LogID as the key column, unlike the plain Column mappings below.
            this.Id(t => t.LogID).ColumnName("LOG_ID");
            this.Column(c => c.Host).ColumnName("HOST");
            this.Column(c => c.KeyWords).ColumnName("KEYWORDS");
            this.Column(c => c.Level).ColumnName("LOG_LEVEL");
            this.Column(c => c.Message).ColumnName("MESSAGE");
            this.Column(c => c.Process).ColumnName("PROCESS");
            this.Column(c => c.Time).ColumnName("LOG_TIME");
            this.Column(c => c.TypeName).ColumnName("TYPENAME");
        }
    }
}
