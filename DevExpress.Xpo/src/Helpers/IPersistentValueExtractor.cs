/*
 * Maps a criterion value to a persistent value, both passed as untyped objects.
 */
namespace DevExpress.Xpo.Helpers;

using System;

public interface IPersistentValueExtractor {
    Object ExtractPersistentValue(Object criterionValue);
}
