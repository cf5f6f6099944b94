/*
 * Emits code for a collection as one AddRange call. The call is on the property expression the
 * parent serializer put on the context as a CodeValueExpression, and its argument is an array of
 * the serialized elements. It returns null when the value is not an ICollection, when the context
 * has no expression or statement list, or when no element produced an expression. Deserialize
 * always returns null.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

namespace DevExpress.XtraCharts.Design {
	public class ChartCollectionSerializer : CodeDomSerializer {
		public override object Serialize(IDesignerSerializationManager manager, object value) {
			CodeValueExpression collectionExpression = (CodeValueExpression)manager.Context[typeof(CodeValueExpression)];
			CodeStatementCollection statements = (CodeStatementCollection)manager.Context[typeof(CodeStatementCollection)];
			if (!(value is ICollection) || collectionExpression == null || statements == null)
				return null;

			ICollection collection = (ICollection)value;
			// Elements whose serialization returns null are dropped. The array can therefore be
			// shorter than the collection, while its element type is still computed over all
			// elements.
			ArrayList exprArray = new ArrayList(collection.Count);
			foreach (object element in collection) {
				CodeExpression expression = SerializeToExpression(manager, element);
				if (expression != null)
					exprArray.Add(expression);
			}
			if (exprArray.Count == 0)
				return null;

			IEnumerator enumerator = collection.GetEnumerator();
			enumerator.MoveNext();
			CodeArrayCreateExpression arrayExpr = new CodeArrayCreateExpression();
			// The array type is the nearest common base class of the elements' runtime types,
			// so every element is assignable to it.
			Type elementType = enumerator.Current.GetType();
			// Example: if the first element is of type A and a later one is of type B, with both
			// deriving from C, then B is not assignable to A, so elementType climbs to C. A is
			// assignable to C, so the loop ends there.
			while (enumerator.MoveNext()) {
				if (enumerator.Current == null)
					continue;
				Type currentType = enumerator.Current.GetType();
				while (!elementType.IsAssignableFrom(currentType))
					elementType = elementType.BaseType;
			}
			arrayExpr.CreateType = new CodeTypeReference(elementType);

			foreach (object expr in exprArray) {
				CodeExpression elementExpr = (CodeExpression)expr;
				arrayExpr.Initializers.Add(elementExpr);
			}

			CodeMethodInvokeExpression invokeExpression = new CodeMethodInvokeExpression();
			// The result has the form target.AddRange(new T[] { e1, e2 }), where target is the
			// parent's property reference.
			invokeExpression.Method = new CodeMethodReferenceExpression(collectionExpression.CodeExpression, "AddRange");
			invokeExpression.Parameters.Add(arrayExpr);
			
			CodeStatementCollection result = new CodeStatementCollection();
			result.Add(invokeExpression);

			return result;
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			return null;
		}
	}
}
