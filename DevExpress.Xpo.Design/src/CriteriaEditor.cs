/*
 * Supplies property-grid editors and converters for XPO collection and view properties. Two
 * criteria editors build filter columns from class metadata and use a hashtable to skip names they
 * have already added. One converter parses criteria text, and another maps class names to class
 * infos from the session dictionary, with "(none)" standing for null. A flags editor shows enum
 * bits as a checked drop-down. The displayable-properties editor splits a semicolon-joined string
 * into entries whose names are chosen with a property picker.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors.Filtering;
using System.Reflection;

namespace DevExpress.Xpo.Design {
	class XPCollectionCriteriaEditor : CriteriaEditor {
		/// <summary>
		/// Typed-list properties are gathered before class members, so a typed-list property wins
		/// over a class member with the same name. The instance must implement ITypedList, or the
		/// cast throws.
		/// </summary>
		protected override FilterColumnCollection GetColumns(object instance) {
			FilterColumnCollection columns = new FilterColumnCollection();
			Hashtable ht = new Hashtable();
			foreach (PropertyDescriptor prop in ((ITypedList)instance).GetItemProperties(null)) {
				if (ht.ContainsKey(prop.Name)) continue;
				// The test uses exact type equality, so properties of subclass types get no
				// column.
				if (prop.PropertyType == typeof(XPCollection)) {
					columns.Add(CreateColumn(prop));
					ht.Add(prop.Name, null);
				}
			}
			XPBaseCollection xpCollection = instance as XPBaseCollection;
			if (xpCollection != null && xpCollection.GetObjectClassInfo() != null) {
				foreach (XPMemberInfo info in xpCollection.GetObjectClassInfo().Members) {
					if (ht.ContainsKey(info.Name)) continue;
					if (!IsGoodProperty(info)) continue;
					columns.Add(CreateColumn(info));
					ht.Add(info.Name, null);
				}
			}
			return columns;
		}
	}
	class XPViewCriteriaEditor : CriteriaEditor {
		protected override FilterColumnCollection GetColumns(object instance) {
			FilterColumnCollection columns = new FilterColumnCollection();
			XPView xpCollection = instance as XPView;
			Hashtable ht = new Hashtable();
			// If the instance is not an XPView or has no class info, an empty column collection is
			// returned.
			if (xpCollection != null && xpCollection.ObjectClassInfo != null) {
				foreach (XPMemberInfo info in xpCollection.ObjectClassInfo.Members) {
					if (ht.ContainsKey(info.Name)) continue;
					if (!IsGoodProperty(info)) continue;
					columns.Add(CreateColumn(info));
					ht.Add(info.Name, null);
				}
			}
			return columns;
		}
	}
	class CriteriaConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val) {
			if (val is string)
				return CriteriaOperator.Parse((string)val);
			// For other source types the base TypeConverter throws NotSupportedException.
			return base.ConvertFrom(context, culture, val);
		}
	}
	public class ObjectClassInfoTypeConverter : ReferenceConverter{
		public ObjectClassInfoTypeConverter() : base(typeof(XPClassInfo)) {
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val) {
			if (val is string) {
				// "(none)" is the text for null here, in ConvertTo and in the standard values, so
				// a null choice converts back and forth.
				if ((string)val == "(none)")
					return null;
				// The edited instance must implement ISessionProvider. With a null session,
				// conversion falls through to the base reference converter.
				Session session = ((Helpers.ISessionProvider)(context.Instance)).Session;
				if (session != null)
					return session.Dictionary.QueryClassInfo("", (string)val);
			}
			return base.ConvertFrom(context, culture, val);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val, Type destType) {
			if (destType == typeof(string)) {
				if (val == null)
					return "(none)";
				if (val is XPClassInfo)
					return ((XPClassInfo)val).FullName;
			}
			return base.ConvertTo(context, culture, val, destType);
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			// The list is keyed by full name, so values come out in key order. A class whose full
			// name is already present makes Add throw. The catch then shows the error, and the
			// classes added before it stay in the list.
			SortedList sortedList = new SortedList();
			sortedList.Add("(none)", null);
			Session session = ((Helpers.ISessionProvider)(context.Instance)).Session;
			if (session != null) {
				try {
					foreach (XPClassInfo ci in session.Dictionary.Classes) {
						if(ci.IsVisibleInDesignTime)
							sortedList.Add(ci.FullName, ci);
					}
				}
				catch (Exception e) {
					IUIService uiservice = (IUIService)context.GetService(typeof(IUIService));
					if (uiservice != null)
						uiservice.ShowError(e);
				}
			}
			return new StandardValuesCollection(sortedList.Values);
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			// Returning false lets the user type a name that is not in the drop-down.
			return false;
		}
	}
	public class FlagsEnumEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			// The drop-down is offered only when there is an instance to edit. Otherwise the base
			// style is used.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj) {
			try {
				if (context != null && provider != null && context.PropertyDescriptor != null) {
					IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (edSvc != null && context.OnComponentChanging()) {
						CheckedListBox checkedListBox = new CheckedListBox();
						// Zero-valued members are left out because a bitwise test can never check
						// them. A member is checked when it shares any bit with the current value.
						// For example, a value of 3 checks members 1, 2 and 3. The int casts
						// require an int-backed enum.
						foreach (object val in Enum.GetValues(context.PropertyDescriptor.PropertyType))
							if ((int)val != 0)
								checkedListBox.Items.Add(val, ((obj == null) || (((int)obj & (int)val) == 0)) ? CheckState.Unchecked : CheckState.Checked);
						edSvc.DropDownControl(checkedListBox);
						// The result ORs the checked items together. Checking 4 and 1 gives 5.
						int result = 0;
						foreach (object val in checkedListBox.CheckedItems)
							result |= (int)val;
						if (obj == null || ((int)obj) != result) {
							Type enumType = context.PropertyDescriptor.PropertyType;
							// The result is rebuilt as a boxed value of the property's enum type,
							// so the caller gets an enum instead of an int. OnComponentChanged
							// runs only when the value differs.
							obj = Activator.CreateInstance(enumType);
							enumType.GetFields()[0].SetValue(obj, result);
							context.OnComponentChanged();
						}
					}
				}
			}
			catch (Exception exception) {
				// Errors are reported, and the value as it stood is returned.
				DesignUtilities.ReportError(provider, exception.Message);
			}
			return obj;
		}
	}
	class DisplayablePropertiesEditor : CollectionEditor {
		/// <summary>
		/// Holds one property name and the class info that the name picker browses.
		/// </summary>
		public class Entry {
			private string property;
			private XPClassInfo ci;
			public Entry() {
			}
			public Entry(XPClassInfo ci, string val) {
				property = val;
				this.ci = ci;
			}
			[Browsable(false)]
			public XPClassInfo ClassInfo { get { return ci; } }
			[Browsable(false)]
			public string Name { get { return PropertyName == string.Empty || PropertyName == null ? "empty" : PropertyName; } }
			[Category]
			[Editor(typeof(PropertyNameEditor), typeof(UITypeEditor))]
			public string PropertyName { get { return property; } set { property = value; } }
		}
		private XPClassInfo ci;
		public DisplayablePropertiesEditor() : base(typeof(object[])) { }
		protected override Type CreateCollectionItemType() {
			return typeof(Entry);
		}
		protected override object CreateInstance(Type itemType) {
			return new Entry(ci, string.Empty);
		}
		protected override bool CanSelectMultipleInstances() {
			return false;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			try {
				// The class info is kept only while the base editor runs, so that new and loaded
				// entries can carry it. The finally block clears it even when editing throws. The
				// instance must be an XPBaseCollection.
				ci = ((XPBaseCollection)context.Instance).GetObjectClassInfo();
				return base.EditValue(context, provider, value);
			}
			finally {
				ci = null;
			}
		}
		protected override object[] GetItems(object editValue) {
			string val = (string)editValue;
			// The edit value must be a non-null string. "A;B" yields two entries, and an empty
			// string yields one empty entry.
			string[] strings = val.Split(';');
			object[] res = new Entry[strings.Length];
			for (int i = 0; i < strings.Length; i++) {
				res[i] = new Entry(ci, strings[i]);
			}
			return res;
		}
		protected override object SetItems(object editValue, object[] value) {
			string[] res = new string[value.Length];
			for (int i = 0; i < res.Length; i++) {
				// Empty names leave null slots, and string.Join writes them as empty text. Entries
				// "A", "" and "B" join to "A;;B".
				if (((Entry)value[i]).PropertyName != null && ((Entry)value[i]).PropertyName != string.Empty)
					res[i] = ((Entry)value[i]).PropertyName;
			}
			return string.Join(";", res);
		}
	}
	public class PropertyNameEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj) {
			if (context != null && context.Instance is DisplayablePropertiesEditor.Entry && provider != null) {
				XPClassInfo ci = ((DisplayablePropertiesEditor.Entry)context.Instance).ClassInfo;
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				// Without class info or the editor service, the value is returned unchanged.
				if (ci != null && edSvc != null) {
					PropertyPicker picker = new PropertyPicker();
					picker.Show(edSvc, ci, (string)obj, true);
					string res = picker.SelectedItemPath;
					// A new path is returned only when the picker's choice differs from the
					// current value.
					if ((string)obj != res) {
						return res;
					}
				}
			}
			return obj;
		}
	}
}
