/*
 * Callback that takes an object and one of its members and returns an object.
 */
namespace DevExpress.Xpo;

using System;
using DevExpress.Xpo.Metadata;

public delegate Object ProcessReferenceHandler(Object theObject, DevExpress.Xpo.Metadata.XPMemberInfo member);
