/*
 * Reads and writes one value on a given object, both untyped.
 */
namespace DevExpress.Xpo.Metadata;

using System;

public interface IFieldAccessor {
    void SetValue(Object theObject, Object value);

    Object GetValue(Object theObject);
}
