/*
 * Defines the XML-serializable base for migration endpoints and the receiver base. An endpoint
 * holds a list of table descriptions and reports whether it can be used. A receiver accepts data
 * containers and carries its migration object outside serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// These attributes let XmlSerializer read and write the listed provider and receiver
    /// subclasses wherever an EndPoint is declared.
    /// </summary>
    [XmlInclude(typeof(Provider.DataBaseProvider))]
    [XmlInclude(typeof(Provider.OracleProvider))]
    [XmlInclude(typeof(Receiver.OracleReceiver))]
    [XmlInclude(typeof(Receiver.SqlServerReceiver))]
    [XmlInclude(typeof(Receiver.DataBaseReceiver))]
    [XmlInclude(typeof(Provider.SqlServerProvider))]
      public abstract class EndPoint
    {
        private List<TableInfo> tables;
          public List<TableInfo> Tables
          {
              get { return tables; }
              set { tables = value; }
          }
          public EndPoint()
          {
              // Tables starts as an empty list, so callers can add to it without a null check.
              Tables = new List<TableInfo>();
          } 
     public abstract bool IsUsable();
    }

public abstract class DataReceiver : EndPoint
{
    private MigrationObject migrationObject;

    public abstract void PutData(DataContainer pDt);

    /// <summary>
    /// 迁移对像
    /// </summary>

    [XmlIgnore]
    public MigrationObject migrObj
    {
        get { return migrationObject; }
        set { migrationObject = value; }
    }

}
}
