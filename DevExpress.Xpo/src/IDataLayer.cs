/*
 * Contract for a data store: schema updates, selects and modifications in batches, direct ADO.NET
 * connection and command access, and a schema initialization event.
 */
namespace DevExpress.Xpo;

using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using System;
using DevExpress.Xpo.Helpers;
using System.Data;

public interface IDataLayer : IDisposable, IDataLayerProvider {
    UpdateSchemaResult UpdateSchema(Boolean dontCreateIfFirstTableNotExist, params DevExpress.Xpo.Metadata.XPClassInfo[] types);

    /// <summary>
    /// The params array lets one call carry several select statements, returned together as one
    /// SelectedData.
    /// </summary>
    SelectedData SelectData(params DevExpress.Xpo.DB.SelectStatement[] selects);

    /// <summary>
    /// Likewise several modification statements go in one call and yield one ModificationResult.
    /// </summary>
    ModificationResult ModifyData(params DevExpress.Xpo.DB.ModificationStatement[] dmlStatements);

    event DevExpress.Xpo.SchemaInitEventHandler SchemaInit;

    IDbConnection Connection { get; }

    IDbCommand CreateCommand();

    AutoCreateOption AutoCreateOption { get; }
}
