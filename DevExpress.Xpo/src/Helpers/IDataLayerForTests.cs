/*
 * A data layer that is also disposable and can clear its database.
 */
namespace DevExpress.Xpo.Helpers;

using System;

public interface IDataLayerForTests : IDataLayer, IDisposable, IDataLayerProvider {
    void ClearDatabase();
}
