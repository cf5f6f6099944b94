/*
 * Event callback type carrying SchemaInitEventArgs; IDataLayer.SchemaInit is declared with it.
 */
namespace DevExpress.Xpo;

using System;

public delegate void SchemaInitEventHandler(Object sender, DevExpress.Xpo.SchemaInitEventArgs e);
