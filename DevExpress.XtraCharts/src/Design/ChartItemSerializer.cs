/*
 * Turns chart objects into CodeDOM statements and reads them back. Objects whose type converter
 * yields an InstanceDescriptor become a named variable built with a constructor call, followed by
 * assignments to their properties. Other objects have their properties assigned on their component
 * expression, or on a parent's property reference. For content properties, SerializeProperties
 * pushes a CodeValueExpression onto the context and hands the value to that value's own
 * serializer. That lets this serializer, or ChartCollectionSerializer, write into the parent's
 * property. Deserialize replays the statements and sets DataSource directly.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Globalization;
using System.Reflection;

namespace DevExpress.XtraCharts.Design {
	/// <summary>
	/// Pairs a property reference expression with the object it refers to. Serialize compares Value
	/// by reference to tell whether a context entry belongs to the object being serialized.
	/// </summary>
	internal class CodeValueExpression {
		private CodeExpression codeExpression;
		private object value;
		public CodeExpression CodeExpression {
			get { return codeExpression; }
		}
		public object Value {
			get { return value; }
		}
		public CodeValueExpression(CodeExpression codeExpression, object value) {
			this.codeExpression = codeExpression;
			this.value = value;
		}
	}
	public class ChartItemSerializer : CodeDomSerializer {
		public override object Serialize(IDesignerSerializationManager manager, object value) {
			// Objects that can be described by a constructor call take the variable-declaration
			// path instead of being written against an owner expression.
			if(TypeDescriptor.GetConverter(value).CanConvertTo(typeof(InstanceDescriptor)))
				return SerializeInstance(manager, value);

			CodeStatementCollection statements = (CodeStatementCollection)manager.Context[typeof(CodeStatementCollection)];
			if(statements == null)
				return null;

			// With no CodeValueExpression for this value on the context, the value is serialized
			// on its own and its statements target its component expression. Otherwise it is a
			// content property of a parent, and the parent's property reference is used and
			// returned.
			CodeValueExpression valueExpression = (CodeValueExpression)manager.Context[typeof(CodeValueExpression)];
			// Comparison is by reference, so an entry that was pushed for a different object is
			// ignored.
			if(valueExpression == null || valueExpression.Value != value) {
				CodeExpression ownerExpression =  CreateComponentPropertyReferenceExpression(manager, value);;
				if(ownerExpression == null)
					return null;
				SerializeProperties(manager, statements, ownerExpression, value);
				return null;
			}
			else {
				SerializeProperties(manager, statements, valueExpression.CodeExpression, value);
				return valueExpression.CodeExpression;
			}
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			if(manager == null)
				throw new ArgumentNullException("manager");
			if(codeObject == null)
				throw new ArgumentException("codeObject");
			if(!(codeObject is CodeStatementCollection))
				throw new ArgumentException("Invalid argument type: codeObject must be " + typeof(CodeStatementCollection).FullName);

			CodeStatementCollection statements = (CodeStatementCollection)codeObject;
			object value = null;
			CodeExpression codeExpression = (CodeExpression)manager.Context[typeof(CodeExpression)];
			if(codeExpression != null)
				value = DeserializeExpression(manager, null, codeExpression);
			// Each variable declaration replaces value, so when declarations exist, the last
			// declared object is returned rather than the one from the context expression.
			// Design-only properties of that object are restored from resources.
			foreach(CodeStatement statement in statements)
				if((statement as CodeVariableDeclarationStatement) != null) {
					CodeVariableDeclarationStatement declStmnt = (CodeVariableDeclarationStatement)statement;
					value = DeserializeExpression(manager, declStmnt.Name, declStmnt.InitExpression);
					DeserializePropertiesFromResources(manager, value, new Attribute[] { DesignOnlyAttribute.Yes });
				}
				else
					DeserializeStatement(manager, statement);
			return value;
		}

		private object SerializeInstance(IDesignerSerializationManager manager, object value) {
			TypeConverter cvt = TypeDescriptor.GetConverter(value);
			InstanceDescriptor id = (InstanceDescriptor)cvt.ConvertTo(value, typeof(InstanceDescriptor));
			if(id == null)
				return null;

			// If any constructor argument cannot be turned into an expression, the whole instance
			// is abandoned and null is returned.
			CodeExpression[] parameters = new CodeExpression[id.Arguments.Count];
			int index = 0;
			foreach(object argument in id.Arguments) {
				CodeExpression codeExpression = SerializeToExpression(manager, argument);
				if(codeExpression == null)
					return null;
				parameters[index] = codeExpression;
				index = index + 1;
			}
			CodeTypeReference typeRef = new CodeTypeReference(id.MemberInfo.DeclaringType);
			CodeObjectCreateExpression exp = new CodeObjectCreateExpression(typeRef, parameters);
			CodeStatementCollection statements = (CodeStatementCollection)manager.Context[typeof(CodeStatementCollection)];
			// Without a statement list, only the bare creation expression can be returned; no
			// variable is declared.
			if(statements == null)
				return exp;

			string name = manager.GetName(value);
			if(name == null) {
				INameCreationService nameCreationService = (INameCreationService)manager.GetService(typeof(INameCreationService));
				// A counter starting at 1 is appended until the name is free. For a base name
				// "series", the first try is "series1"; if that name is taken, the next is
				// "series2". The chosen name is registered with the manager.
				string baseName = nameCreationService == null ? id.MemberInfo.DeclaringType.Name.ToLower(CultureInfo.InvariantCulture) : nameCreationService.CreateName(null, id.MemberInfo.DeclaringType);
				// Create a name for the statement and declare it.
				index = 1;
				while(true) {
					name = baseName + index;
					if(manager.GetInstance(name) == null) {
						manager.SetName(value, name);
						break;
					}
					index = index + 1;
				}
			}
			CodeVariableDeclarationStatement decStmnt = new CodeVariableDeclarationStatement(id.MemberInfo.DeclaringType, name);
			decStmnt.InitExpression = exp;
			statements.Add(decStmnt);
			CodeVariableReferenceExpression varRef = new CodeVariableReferenceExpression(name);

			// If there are more properties to set and the instance descriptor does not mark the object complete, then serialize properties.
			if(!id.IsComplete) {
				// For ISupportInitialize objects, the property assignments are bracketed by
				// BeginInit and EndInit calls.
				if(value is ISupportInitialize)
					statements.Add(SerializeSupportInitialize(name, true));
				SerializeProperties(manager, statements, varRef, value);
				if(value is ISupportInitialize)
					statements.Add(SerializeSupportInitialize(name, false));
			}
			return varRef;
		}

		/// <summary>
		/// Reuses any expression already cached for the object. Otherwise it creates a variable
		/// reference from a unique name and caches it with SetExpression, so later calls for the
		/// same object get the same reference.
		/// </summary>
		private CodeExpression CreateComponentPropertyReferenceExpression(IDesignerSerializationManager manager, object owningObject) {
			CodeExpression ownerExpression = GetExpression(manager, owningObject);
			if(ownerExpression != null)
				return ownerExpression;
			ownerExpression = new CodeVariableReferenceExpression(GetUniqueName(manager, owningObject));
			if(ownerExpression == null)
				return null;
			SetExpression(manager, owningObject, ownerExpression);
			return ownerExpression;
		}
		/// <summary>
		/// Builds ((ISupportInitialize)name).BeginInit() or EndInit(). The statement is tagged in
		/// UserData as "begin" or "end" under "statement-ordering".
		/// </summary>
		private CodeExpressionStatement SerializeSupportInitialize(string name, bool beginInit) {
			CodeVariableReferenceExpression varRef = new CodeVariableReferenceExpression(name);
			CodeTypeReference typeRef = new CodeTypeReference(typeof(ISupportInitialize));
			CodeCastExpression cast = new CodeCastExpression(typeRef, varRef);
			CodeMethodReferenceExpression ctrl = new CodeMethodReferenceExpression(cast, beginInit ? "BeginInit" : "EndInit");
			CodeMethodInvokeExpression execInit = new CodeMethodInvokeExpression();
			execInit.Method = ctrl;
			CodeExpressionStatement statement = new CodeExpressionStatement(execInit);
			statement.UserData["statement-ordering"] = beginInit ? "begin" : "end";
			return statement;
		}
		private CodeAssignStatement SerializeProperty(IDesignerSerializationManager manager, CodeExpression expression, object value, PropertyDescriptor property) {
			object propertyValue = property.GetValue(value);
			CodePropertyReferenceExpression propertyRef = new CodePropertyReferenceExpression(expression, property.Name);
			// The ExpressionContext tells the value's serializer which property, of which type and
			// on which owner, is being assigned. The finally block pops it even if serialization
			// throws.
			manager.Context.Push(new ExpressionContext(propertyRef, property.PropertyType, value));
			try {
				CodeExpression propertyExpression = SerializeToExpression(manager, propertyValue);
				// When the value cannot be expressed, null is returned and the caller emits no
				// assignment.
				return propertyExpression == null ? null : new CodeAssignStatement(propertyRef, propertyExpression);
			}
			finally {
				manager.Context.Pop();
			}
		}
		/// <summary>
		/// Skips properties that are marked Hidden, are design-only, or whose ShouldSerializeValue
		/// is false. Content properties are delegated to the value's own serializer, while all
		/// others become one assignment each.
		/// </summary>
		private void SerializeProperties(IDesignerSerializationManager manager, CodeStatementCollection statements, CodeExpression expression, object value) {
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
			foreach(PropertyDescriptor property in properties)
				if(!property.Attributes.Contains(DesignerSerializationVisibilityAttribute.Hidden) &&
					!property.Attributes.Contains(DesignOnlyAttribute.Yes) &&
					property.ShouldSerializeValue(value))
					if(property.Attributes.Contains(DesignerSerializationVisibilityAttribute.Content)) {
						object propertyValue = property.GetValue(value);
						if(propertyValue == null)
							manager.ReportError("The " + property.Name + " property can't be null to be serialized as content.");
						else {
							CodeDomSerializer propertyValueSerializer = (CodeDomSerializer)manager.GetSerializer(propertyValue.GetType(), typeof(CodeDomSerializer));
							if(propertyValueSerializer == null)
								manager.ReportError("There isn't any serializer for the " + property.Name + " property.");
							else {
								CodePropertyReferenceExpression propertyRef = new CodePropertyReferenceExpression(expression, property.Name);
								CodeValueExpression valueExpression = new CodeValueExpression(propertyRef, propertyValue);
								// The pushed entry is what lets the nested serializer recognise
								// its value and target the parent's property. It is popped in
								// finally so it cannot leak to later properties.
								manager.Context.Push(valueExpression);
								try {
									object statement = propertyValueSerializer.Serialize(manager, propertyValue);
									// A returned expression is not added here. The nested
									// ChartItemSerializer has already written its assignments to
									// the context's statement list.
									if(statement is CodeStatementCollection)
										foreach(CodeStatement lineStatement in (CodeStatementCollection)statement)
											statements.Add(lineStatement);
									else if(statement is CodeStatement)
										statements.Add((CodeStatement)statement);
								}
								finally {
									manager.Context.Pop();
								}
							}
						}
					}
					else {
						CodeAssignStatement propStatement = SerializeProperty(manager, expression, value, property);
						if(propStatement != null)
							statements.Add(propStatement);
					}
}

		/// <summary>
		/// An assignment to a property named DataSource is evaluated and set directly through its
		/// PropertyDescriptor. Any other statement goes to the base deserializer, and so does a
		/// DataSource assignment whose target is null or has no DataSource property.
		/// </summary>
		private void DeserializeStatement(IDesignerSerializationManager manager, CodeStatement statement) {
			if(statement is CodeAssignStatement) {
				CodeAssignStatement assignStatement = (CodeAssignStatement)statement;
				if(assignStatement.Left is CodePropertyReferenceExpression) {
					CodePropertyReferenceExpression propRef = (CodePropertyReferenceExpression)assignStatement.Left;
					if(propRef.PropertyName == "DataSource") {
						object target = DeserializeExpression(manager, null, propRef.TargetObject);
						if(target != null) {
							PropertyDescriptor pd = TypeDescriptor.GetProperties(target)["DataSource"];
							if(pd != null) {
								object value = DeserializeExpression(manager, null, assignStatement.Right);
								pd.SetValue(target, value);
								return;
							}
						}
 					}
				}
			}
			base.DeserializeStatement(manager, statement);
		}
	}
}
