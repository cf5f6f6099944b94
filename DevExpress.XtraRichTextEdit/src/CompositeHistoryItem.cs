/*
 * Records document edits as undoable history entries and groups them. A composite entry keeps
 * child entries in the order they were added, undoes them last to first and redoes them first to
 * last, so an edit made of several steps acts as one. A transaction object calls BeginTransaction
 * on a history when created and EndTransaction when disposed, and an empty history drops every
 * entry added to it.
 */
using System;
using System.Collections;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraRichTextEdit.Model;
using DevExpress.XtraRichTextEdit.Commands.Internal;
using DevExpress.XtraRichTextEdit.Commands;
using DevExpress.XtraRichTextEdit.Layout;
using DevExpress.XtraRichTextEdit.Layout.Engine;
using DevExpress.XtraRichTextEdit.API.Native;

namespace DevExpress.XtraRichTextEdit {
	#region EmptyHistory
	public class EmptyHistory : History {
		public EmptyHistory(DocumentManager mgr)
			: base(mgr) {
		}
		/// <summary>
		/// Every item is ignored, so nothing can be undone through this history.
		/// </summary>
		public override void Add(HistoryItem item) {
			return;
		}
	}
	#endregion
	public class CompositeHistoryItem : HistoryItem {
		ArrayList items;
		public CompositeHistoryItem()
			: base() {
			this.items = new ArrayList();
		}
		public override HistoryOperation Operation { get { return HistoryOperation.Composite; } }
		protected internal HistoryItem this[int index] {
			get { return (HistoryItem)items[index]; }
		}
		public int Count { get { return items.Count; } }
		public void AddItem(HistoryItem item) {
			items.Add(item);
		}
		public override void Undo(DocumentManager mgr) {
			if( mgr == null)
				return;
			// Reverse order matters: with items A, B, C, C is undone first, so each undo meets the
			// state its own edit left behind.
			for(int i = items.Count - 1; i >= 0; i-- )
				this[i].Undo(mgr);
		}
		public override void Redo(DocumentManager mgr) {
			if( mgr == null)
				return;
			int count = items.Count;
			for (int i = 0; i < count; i++)
				this[i].Redo(mgr);
		}
	}
	public class HistoryTransaction : IDisposable {
		History history;
		bool disposed;
		public HistoryTransaction(History history) {
			if (history == null) {
				Exceptions.ThrowArgumentException("history", history);
				return;
			}
			this.history = history;
			history.BeginTransaction();
		}
		/// <summary>
		/// EndTransaction runs only through Dispose(), not the finalizer, because the history may
		/// already be finalized by then. The disposed flag keeps a second Dispose from ending the
		/// transaction twice.
		/// </summary>
		void Dispose(bool disposing) {
			if (!disposed) {
				if (disposing) {
					history.EndTransaction();
				}
			}
			disposed = true;
		}
		#region IDisposable Members
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~HistoryTransaction() {
			Dispose(false);
		}
		#endregion
	}
}
