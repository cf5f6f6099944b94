/*
 * Event callback type carrying XPCollectionChangedEventArgs with the sender.
 */
namespace DevExpress.Xpo;

using System;

public delegate void XPCollectionChangedEventHandler(Object sender, DevExpress.Xpo.XPCollectionChangedEventArgs e);
