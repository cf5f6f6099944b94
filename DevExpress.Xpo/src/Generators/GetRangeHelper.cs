/*
 * Copies list slices and adds extra conditions to the query filter for collections of persistent
 * classes. CollectionCriteriaPatcher.PatchCriteria ANDs conditions onto the caller's criterion.
 * Unless SelectDeleted is set, GC-record classes also require a null GCRecord field. When a types
 * manager is present, classes stored in their parent's table also get an ObjectType restriction.
 * CloneToAnotherSession rebinds a patcher to another session's types manager.
 */
using DevExpress.Xpo.DB.Exceptions;
using System;
using System.Collections;

namespace DevExpress.Xpo.Generators {
    using System.Collections.Generic;
    using DevExpress.Xpo.DB;
    using DevExpress.Xpo.Helpers;
    using DevExpress.Data.Filtering;
    using DevExpress.Xpo.Metadata;
    using DevExpress.Xpo.Metadata.Helpers;


    public class GetRangeHelper {
        private GetRangeHelper() { }
        /// <summary>
        /// Copies src[index] through src[index + count - 1] in order; for example, index 2 and
        /// count 3 yields items 2, 3 and 4, and count 0 yields an empty list.
        /// </summary>
        public static ArrayList GetRange(IList src, int index, int count) {
            ArrayList result = new ArrayList(count);
            for (int n = index; n < index + count; n++)
                result.Add(src[n]);
            return result;
        }
    }
    public class CollectionCriteriaPatcher {
        public readonly bool SelectDeleted;
        public readonly XPObjectTypesManager TypesPatchManager;
        public CriteriaOperator PatchCriteria(XPClassInfo classInfo, CriteriaOperator originalCriteria) {
            CriteriaOperator resCriteria = originalCriteria;
            // Requiring a null GCRecord keeps rows whose GCRecord field is set out of the result.
            if (!SelectDeleted && classInfo.IsGCRecordObject) {
                resCriteria = CriteriaOperator.And(new NullOperator(GCRecordField.StaticName), resCriteria);
            }
            if (TypesPatchManager != null) {
                TypesPatchManager.EnsureIsTypedObjectValid();
                // With parent-table mapping, several classes share one table, so the ObjectType
                // column is what tells their rows apart.
                if (classInfo.TableMapType == MapInheritanceType.ParentTable) {
                    if (classInfo.IsTypedObject) {
                        ArrayList types = new ArrayList();
                        // Collects every registered type assignable to classInfo, meaning the
                        // class itself and its descendants.
                        foreach (XPObjectType type in TypesPatchManager.AllTypes.Values) {
                            if (type.TypeClassInfo.IsAssignableTo(classInfo)) {
                                types.Add(type);
                            }
                        }
                        // With no matching types, the always-false criterion replaces the whole
                        // filter, original included; one type uses equality, more use an In list.
                        switch (types.Count) {
                            case 0:
                                resCriteria = ExpandedCriteriaHolder.AlwaysFalseCriteria;
                                break;
                            case 1:
                                resCriteria = CriteriaOperator.And(new BinaryOperator("ObjectType", types[0]), resCriteria);
                                break;
                            default:
                                resCriteria = CriteriaOperator.And(new InOperator("ObjectType", types), resCriteria);
                                break;
                        }
                    }
                }
            }
            return resCriteria;
        }
        public CollectionCriteriaPatcher(bool selectDeleted, XPObjectTypesManager typesPatchManager) {
            this.SelectDeleted = selectDeleted;
            this.TypesPatchManager = typesPatchManager;
        }
        public static CollectionCriteriaPatcher CloneToAnotherSession(CollectionCriteriaPatcher original, Session targetSession) {
            // Only the types manager is tied to a session, so without one the same instance is
            // returned.
            if (original == null || original.TypesPatchManager == null)
                return original;
            return new CollectionCriteriaPatcher(original.SelectDeleted, targetSession.TypesManager);
        }
    }
}
