/*
 * Reads and writes member values held outside fields; the setter returns a Boolean.
 */
namespace DevExpress.Xpo;

using System;
using DevExpress.Xpo.Metadata;

public interface IXPCustomPropertyStore {
    Object GetCustomPropertyValue(DevExpress.Xpo.Metadata.XPMemberInfo property);

    Boolean SetCustomPropertyValue(DevExpress.Xpo.Metadata.XPMemberInfo property, Object theValue);
}
