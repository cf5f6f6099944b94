/*
 * Holds the conditional styles of a table style and batches their change notifications. Each
 * conditional style forwards its changes to OnChanging and OnChanged here. Outside
 * BeginUpdate/EndUpdate these become Changing and Changed events at once. Inside a batch, Changing
 * fires only on the first change, and Changed is held until the outermost EndUpdate.
 */
#region Using Directives

using System;
using DevExpress.XtraRichTextEdit.Utils;

#endregion

namespace DevExpress.XtraRichTextEdit {
	#region TableStyle
	public class TableStyle {
		#region Fields
		StyleBase owner;
		TableStyleConditions conditions;
		EventHandler onChanging;
		EventHandler onChanged;
		int suspendCount;
		bool changed;
		#endregion
		public TableStyle(StyleBase owner) {
			if (owner == null)
				Exceptions.ThrowArgumentException("owner", owner);
			this.owner = owner;
			// The owner is assigned first because the conditional styles created here get their
			// DocumentManager through this instance, which reads the owner.
			this.conditions = new TableStyleConditions(this);
		}
		public DocumentManager DocumentManager { get { return owner.DocumentManager; } }
		public TableStyleConditions Conditions { get { return conditions; } }
		internal StyleBase Owner { get { return owner; } }

		#region Events
		public event EventHandler Changing { add { onChanging += value; } remove { onChanging -= value; } }
		public event EventHandler Changed { add { onChanged += value; } remove { onChanged -= value; } }

		/// <summary>
		/// While locked, only the first change in a batch raises Changing, and only once. Later
		/// changes in the same batch raise nothing.
		/// </summary>
		internal void OnChanging() {
			if (IsUpdateLocked) {
				if (!changed) {
					changed = true;
					RaiseOnChanging();
				}
				return;
			}
			RaiseOnChanging();
		}
		internal void OnChanged() {
			// Changed is not raised inside a batch. EndUpdate raises it once, and only if
			// OnChanging set changed during that batch.
			if (IsUpdateLocked)
				return;
			RaiseOnChanged();
		}
		void RaiseOnChanging() {
			if (onChanging != null)
				onChanging(this, EventArgs.Empty);
		}
		void RaiseOnChanged() {
			if (onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		#endregion
		#region Suspend/Resume

		public bool IsUpdateLocked { get { return suspendCount > 0; } }
		/// <summary>
		/// Calls nest, and only the outermost BeginUpdate clears changed. Example: Begin, Begin,
		/// three changes, End, End raises Changing once at the first change and Changed once at the
		/// second End.
		/// </summary>
		public void BeginUpdate() {
			if (!IsUpdateLocked)
				changed = false;
			suspendCount++;
		}
		public void EndUpdate() {
			// An EndUpdate without a matching BeginUpdate does nothing, so the count never goes
			// below zero.
			if (IsUpdateLocked) {
				suspendCount--;
				if (!IsUpdateLocked && changed)
					RaiseOnChanged();
			}
		}
		#endregion
	}
	#endregion
}
