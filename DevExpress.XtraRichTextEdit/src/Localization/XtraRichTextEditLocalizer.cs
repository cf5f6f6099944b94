/*
 * Supplies user-visible message strings through a replaceable static localizer. Active starts as
 * the resource-based localizer. Setting it to null falls back to that default, and every
 * assignment notifies ActiveChanged subscribers. GetString asks whichever localizer is active. The
 * built-in table holds English defaults, and WriteToXml dumps those defaults as data/value
 * elements keyed by enum name.
 */
namespace DevExpress.XtraRichTextEdit.Localization {
	#region XtraRichTextEditLocalizer
	using System;
	using System.Collections;
	using System.Text;
	using System.Resources;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Xml.XPath;
	using DevExpress.XtraRichTextEdit;
	public class XtraRichTextEditLocalizer {
		static XtraRichTextEditLocalizer active = CreateDefaultLocalizer();
		static EventHandler activeChanged;
		public static event EventHandler ActiveChanged {
			add { activeChanged += value; }
			remove { activeChanged -= value; }
		}
		/// <summary>
		/// Built-in English texts keyed by string id; an id missing here comes back as an empty
		/// string.
		/// </summary>
		static Hashtable stringHT = CreateLocalizationTable();
		protected XtraRichTextEditLocalizer() {
		}
		static Hashtable CreateLocalizationTable() {
			Hashtable res = new Hashtable();
			res[XtraRichTextEditStringId.MsgIsNotValid] = "'{0}' is not a valid value for '{1}'";
			res[XtraRichTextEditStringId.MsgInternalError] = "Internal error!";
			return res;
		}
		public static XtraRichTextEditLocalizer Active {
			get {
				return active;
			}
			set {
				// Null restores the default localizer instead of leaving Active null, so GetString
				// can always dereference it.
				if (value == null) 
					active = CreateDefaultLocalizer();
				else
					active = value;
				// Raised on every assignment, even when the same localizer is set again.
				RaiseActiveChanged();
			}
		}
		public static void RaiseActiveChanged() {
			if (activeChanged != null)
				activeChanged(Active, EventArgs.Empty);
		}
		public static XtraRichTextEditLocalizer CreateDefaultLocalizer() {
			return new XtraRichTextEditResLocalizer();
		}
		public virtual string Language { get { return "English"; } }
		public static string GetString(XtraRichTextEditStringId id) {
			return Active.GetLocalizedString(id);
		}
		public virtual string GetLocalizedString(XtraRichTextEditStringId id) {
			// The Hashtable returns null for a missing key, which is turned into string.Empty.
			string res = (string)stringHT[id];
			return  res != null ? res : string.Empty;
		}
		/// <summary>
		/// The finally block flushes and closes the writer even when writing the document fails.
		/// </summary>
		public static void WriteToXml(string fileName) {
			XmlDocument doc = CreateXmlDocument();
			XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.Default);
			try {
				writer.Formatting = Formatting.Indented;
				doc.WriteTo(writer);
			} finally {
				writer.Flush();
				writer.Close();
			}
		}
		static XmlDocument CreateXmlDocument() {
			// A plain base instance is used, so the exported values are the built-in table texts
			// rather than resource texts.
			XtraRichTextEditLocalizer loc = new XtraRichTextEditLocalizer();
			XmlDocument doc = new XmlDocument();
			XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
			doc.AppendChild(decl);
			XmlElement resoureElement = doc.CreateElement("root");
			doc.AppendChild(resoureElement);
			Array stringIDs = Enum.GetValues(typeof(XtraRichTextEditStringId));
			// Enum.GetValues and Enum.GetNames list members in the same order, so index i pairs
			// each name with its value.
			string[] stringNames = Enum.GetNames(typeof(XtraRichTextEditStringId));
			int count = stringIDs.Length;
			for(int i = 0; i < count; i++) {
				XmlElement element = doc.CreateElement("data");
				resoureElement.AppendChild(element);
				XmlAttribute nameAttribute = doc.CreateAttribute("name");
				// Names take the form "XtraRichTextEditStringId.MsgInternalError", the same key
				// XtraRichTextEditResLocalizer looks up.
				nameAttribute.Value = string.Format("{0}.{1}", "XtraRichTextEditStringId", stringNames[i]);
				element.Attributes.Append(nameAttribute);
				XmlElement valueElement = doc.CreateElement("value");
				element.AppendChild(valueElement);
				XmlText valueNode = doc.CreateTextNode("value");
				valueNode.Value = loc.GetLocalizedString((XtraRichTextEditStringId)stringIDs.GetValue(i));
				valueElement.AppendChild(valueNode);
			}
			return doc;
		}
	}
	#endregion
}
