/*
 * Border settings of a style. It creates one accessor per side and relays their change
 * notifications as its own Changing and Changed events. Between BeginUpdate and EndUpdate, at most
 * one Changing and one Changed are raised, however many sides change.
 */
using System;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region BorderStyle
	public class BorderStyle : BordersCore {
		#region Fields
		StyleBase owner;
		EventHandler onChanging;
		EventHandler onChanged;
		int suspendCount;
		bool changed;
		#endregion
		/// <summary>
		/// A null owner is rejected because Init needs its document manager.
		/// </summary>
		public BorderStyle(StyleBase owner) {
			if (owner == null)
				Exceptions.ThrowArgumentException("owner", owner);
			this.owner = owner;
			Init(owner.DocumentManager);
		}
		#region Owner
		public StyleBase Owner { get { return owner; } }
		#endregion
		/// <summary>
		/// Accessors are built in enum order, so slot i holds the accessor for side (BorderSide)i.
		/// </summary>
		protected override BorderSideCoreFormattingAccessor[] CreateAccessors() {
			int count = BorderSides.Count;
			BorderSideCoreFormattingAccessor[] result = new BorderSideCoreFormattingAccessor[count];
			for (int i = 0; i < count; i++)
				result[i] = BorderSideFormattingStyleAccessor.Create(this, (BorderSide)i);
			return result;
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
		/// Inside an update, Changing fires only for the first change of the batch; the changed
		/// flag then tells EndUpdate to raise a single Changed.
		/// </summary>
		internal void OnBorderSideChanging() {
			if (IsUpdateLocked) {
				if (!changed) {
					changed = true;
					RaiseOnChanging();
				}
				return;
			}
			RaiseOnChanging();
		}
		/// <summary>
		/// Suppressed while locked; EndUpdate raises it once instead.
		/// </summary>
		internal void OnBorderSideChanged() {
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
		public bool IsUpdateLocked { get { return suspendCount > 0; } }
		/// <summary>
		/// The flag is cleared only on the outermost call, so nested calls share one batch.
		/// </summary>
		public void BeginUpdate() {
			if (!IsUpdateLocked)
				changed = false;
			suspendCount++;
		}
		/// <summary>
		/// Calls with no open update are ignored. Example: Begin, Begin, one side change, End
		/// raises nothing; the final End raises Changed once.
		/// </summary>
		public void EndUpdate() {
			if (IsUpdateLocked) {
				suspendCount--;
				if (!IsUpdateLocked && changed)
					RaiseOnChanged();
			}
		}
	}
	#endregion
}
