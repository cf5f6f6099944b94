/*
 * Lets an object raise Changed from a custom property store or a property descriptor, and signal
 * before a descriptor change.
 */
namespace DevExpress.Xpo;

using System;
using DevExpress.Xpo.Metadata;

public interface IXPChangeableObject {
    event DevExpress.Xpo.ObjectChangeEventHandler Changed;

    void FireChangedByCustomPropertyStore(DevExpress.Xpo.Metadata.XPMemberInfo member, Object oldValue, Object newValue);

    void FireChangedByXPPropertyDescriptor(String memberName);

    void BeforeChangeByXPPropertyDescriptor();
}
