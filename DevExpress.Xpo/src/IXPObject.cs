/*
 * Adds before and after hooks for loading, saving and deleting to a simple object.
 */
namespace DevExpress.Xpo;

public interface IXPObject : IXPSimpleObject {
    void OnLoading();

    void OnLoaded();

    void OnSaving();

    void OnSaved();

    void OnDeleting();

    void OnDeleted();
}
