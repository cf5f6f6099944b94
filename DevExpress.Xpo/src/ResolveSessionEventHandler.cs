/*
 * Event callback type carrying ResolveSessionEventArgs with the sender.
 */
namespace DevExpress.Xpo;

using System;

public delegate void ResolveSessionEventHandler(Object sender, DevExpress.Xpo.ResolveSessionEventArgs e);
