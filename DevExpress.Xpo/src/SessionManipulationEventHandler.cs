/*
 * Event callback type carrying SessionManipulationEventArgs with the sender.
 */
namespace DevExpress.Xpo;

using System;

public delegate void SessionManipulationEventHandler(Object sender, DevExpress.Xpo.SessionManipulationEventArgs e);
