/*
 * Event callback type carrying ObjectChangeEventArgs; IXPChangeableObject.Changed uses it.
 */
namespace DevExpress.Xpo;

using System;

public delegate void ObjectChangeEventHandler(Object sender, DevExpress.Xpo.ObjectChangeEventArgs e);
