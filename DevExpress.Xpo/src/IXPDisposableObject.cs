/*
 * A disposable object that can report whether it has been disposed.
 */
namespace DevExpress.Xpo;

using System;

public interface IXPDisposableObject : IDisposable {
    Boolean IsDisposed { get; }
}
