/*
 * Looks up each message in the "LocalizationRes" resources under "XtraRichTextEditStringId." plus
 * the id name, and falls back to the built-in English table when no resource holds it.
 */
namespace DevExpress.XtraRichTextEdit.Localization {
	#region XtraRichTextEditResLocalizer
	using System.Resources;
	using System.Globalization;
	public class XtraRichTextEditResLocalizer : XtraRichTextEditLocalizer { 
		ResourceManager manager = null;
		public XtraRichTextEditResLocalizer() {
			CreateResourceManager();
		}
		protected virtual void CreateResourceManager() {
			if(manager != null) manager.ReleaseAllResources();
			// GetType().Assembly is the assembly of the runtime type, so a subclass in another
			// assembly searches its own resources.
			manager = new ResourceManager("DevExpress.XtraRichTextEdit.LocalizationRes", GetType().Assembly);
		}
		protected virtual ResourceManager Manager {
			get { return manager; }
		}
		public override string Language { get {
			return CultureInfo.CurrentUICulture.Name;
		} }
		public override string GetLocalizedString(XtraRichTextEditStringId id) {
			string res = "XtraRichTextEditStringId." + id.ToString();
			string str = Manager.GetString(res);
			// The base lookup in turn yields an empty string for ids it does not know.
			if(str == null) str = base.GetLocalizedString(id);
			return str;
		}
	}
	#endregion
}
