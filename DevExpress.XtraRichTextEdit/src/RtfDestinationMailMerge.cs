/*
 * Imports RTF for mail merge by collecting bracketed field names such as [Name], with their stream
 * positions, into the MailMergeDocumentManager's FieldInfoCollection. MailMergeDefaultDestination
 * switches to a MailMergeFieldNameDestination at each '[', and that destination returns to the
 * state manager's default destination at the matching ']'. The XR importer's default destination
 * instead records one unnested field at a time while passing every character on to the base
 * destination.
 */
using System;
using System.Collections;
using DevExpress.Data;
using System.Windows.Forms;
using DevExpress.XtraRichTextEdit.Import.Rtf;
namespace DevExpress.XtraRichTextEdit {
	public class MailMergeDefaultDestination : DefaultDestination {
		public MailMergeDefaultDestination(RtfImporter importer) : base(importer) {
		}
		protected override DestinationBase CreateClone() {
			return new MailMergeDefaultDestination(Importer);
		}
		/// <summary>
		/// Only '[' is acted on, and no character is forwarded to the base destination.
		/// </summary>
		public override void ProcessChar(char ch) {
			if (ch == '[')
				Importer.Destination = new MailMergeFieldNameDestination(Importer);
		}
	}  
	public class MailMergeFieldNameDestination : DestinationBase {
		#region staticTables
		static Hashtable keywordHT = CreateKeywordTable();
		static Hashtable CreateKeywordTable() {
			Hashtable table = new Hashtable();
			table["bin"] = new TranslateKeywordHandler(OnBinKeyword);
			return table;
		}
		#endregion
		int level = 1;
		MailMergeFieldInfo fieldInfo = new MailMergeFieldInfo();
		public MailMergeFieldNameDestination(RtfImporter importer) : base(importer) {
			// Stored as one less than the stream position at creation, which follows the '[' that
			// caused the switch.
			fieldInfo.StartPosition = (int)(importer.RtfStreamPosition) - 1;
		}
		protected override Hashtable ControlCharHT { get { return null; } }
		protected override Hashtable KeywordHT { get { return keywordHT; } }
		/// <summary>
		/// level counts open brackets, so nested brackets become part of the name: [a[b]c] goes 1,
		/// 2, 1, 0 and yields "a[b]c". Only the outermost ']' ends the field, and a name that is
		/// empty after trimming is dropped.
		/// </summary>
		public override void ProcessChar(char ch) {
			if (ch == ']') {
				level--;
				if (level == 0) {
					Importer.Destination = Importer.StateManager.CreateDefaultDestination();
					fieldInfo.FieldName = fieldInfo.FieldName.Trim();
					if (fieldInfo.FieldName.Length > 0) {
						fieldInfo.EndPosition = (int)(Importer.RtfStreamPosition - 1);
						MailMergeDocumentManager documentManager = (MailMergeDocumentManager)Importer.DocumentManager;
						documentManager.FieldInfoCollection.Add(fieldInfo);
					}
					return;
				}
			}
			else
				if (ch == '[')
					level++;
			fieldInfo.FieldName += ch;
		}
		protected override DestinationBase CreateClone() {
			// Returns the same instance, so the nesting level and the partial name carry across
			// cloning.
			return this;
		}
	}
	public class XRMailMergeRtfImporter : RtfImporter {
		public XRMailMergeRtfImporter(MailMergeDocumentManager documentManager) : base(documentManager) {
		}
		protected override RtfParserStateManager CreateParserStateManager() {
			return new XRMailMergeRtfParserStateManager(this);
		}
	}
	public class XRMailMergeRtfParserStateManager : RtfParserStateManager {
		public XRMailMergeRtfParserStateManager(XRMailMergeRtfImporter rtfImporter) : base(rtfImporter) {
		}
		protected internal override DestinationBase CreateDefaultDestination() {
			return new XRMailMergeDefaultDestination(Importer);
		}
	}
	public class XRMailMergeDefaultDestination : DefaultDestination {
		MailMergeFieldInfo fieldInfo;
		public XRMailMergeDefaultDestination(RtfImporter importer) : base(importer) {
		}
		protected override DestinationBase CreateClone() {
			// The clone starts with no open field.
			return new XRMailMergeDefaultDestination(Importer);
		}
		/// <summary>
		/// A '[' starts a fresh field and discards an unfinished one, while a ']' with no open
		/// field is ignored. Names are neither trimmed nor nested, and every character, brackets
		/// included, still reaches the base destination.
		/// </summary>
		public override void ProcessChar(char ch) {
			if (ch == '[') {
				fieldInfo = new MailMergeFieldInfo();
				fieldInfo.StartPosition = (int)Importer.RtfStreamPosition - 1;
			} else if (ch == ']') {
				if (fieldInfo != null) {
					fieldInfo.EndPosition = (int)(Importer.RtfStreamPosition - 1);
					MailMergeDocumentManager documentManager = (MailMergeDocumentManager)Importer.DocumentManager;
					documentManager.FieldInfoCollection.Add(fieldInfo);
					fieldInfo = null;
				}
			} else {
				if (fieldInfo != null)
					fieldInfo.FieldName += ch;
			} base.ProcessChar(ch);
		}
	}
}
