/*
 * One callback receiving an object-change notification with its sender and arguments.
 */
namespace DevExpress.Xpo.Helpers;

using System;
using DevExpress.Xpo;

public interface IObjectChange {
    void OnObjectChanged(Object sender, DevExpress.Xpo.ObjectChangeEventArgs args);
}
