/*
 * Event callback type carrying ObjectManipulationEventArgs with the sender.
 */
namespace DevExpress.Xpo;

using System;

public delegate void ObjectManipulationEventHandler(Object sender, DevExpress.Xpo.ObjectManipulationEventArgs e);
