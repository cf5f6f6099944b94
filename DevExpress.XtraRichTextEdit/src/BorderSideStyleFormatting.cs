/*
 * A concrete border-side formatting bound to one document manager, which supplies its caches. It
 * turns the base class's change hooks into public Changing and Changed events.
 */
using System;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region BorderSideStyleFormatting
	public class BorderSideStyleFormatting : BorderSideFormatting {
		DocumentManager documentManager;
		EventHandler onChanging;
		EventHandler onChanged;
		protected override DocumentManager DocumentManager { get { return documentManager; } }
		/// <summary>
		/// A null manager is rejected through the shared exceptions helper, since every cache
		/// lookup goes through it.
		/// </summary>
		public BorderSideStyleFormatting(DocumentManager documentManager) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			this.documentManager = documentManager;
		}
		#region Events
		public event EventHandler Changing {
			add { onChanging += value; }
			remove { onChanging -= value; }
		}
		public event EventHandler Changed {
			add { onChanged += value; }
			remove { onChanged -= value; }
		}
		/// <summary>
		/// Both events pass this formatting as sender with empty arguments, and nothing is raised
		/// when no handler is attached.
		/// </summary>
		void RaiseOnChanging() {
			if (onChanging != null)
				onChanging(this, EventArgs.Empty);
		}
		void RaiseOnChanged() {
			if (onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		#endregion
		protected override void OnChanging() {
			RaiseOnChanging();
		}
		protected override void OnChanged() {
			RaiseOnChanged();
		}
	}
	#endregion
}
