/*
 * Event callback type carrying ServerExceptionThrownEventArgs with the sender.
 */
namespace DevExpress.Xpo;

using System;

public delegate void ServerExceptionThrownEventHandler(Object sender, DevExpress.Xpo.ServerExceptionThrownEventArgs e);
