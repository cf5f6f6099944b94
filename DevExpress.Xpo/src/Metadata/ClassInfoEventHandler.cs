/*
 * Event callback type carrying ClassInfoEventArgs with the sender.
 */
namespace DevExpress.Xpo.Metadata;

using System;

public delegate void ClassInfoEventHandler(Object sender, DevExpress.Xpo.Metadata.ClassInfoEventArgs e);
