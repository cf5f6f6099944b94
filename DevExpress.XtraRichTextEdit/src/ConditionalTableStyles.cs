/*
 * Builds one style object for each table condition: the first and last row and column, odd and
 * even row and column banding, and the four corner cells. It also defines a fixed array that holds
 * one of each for a TableStyle. TableStyleConditions creates all twelve through the CreateStyle
 * factory, casting each integer from 0 to 11 to TableCondition, and stores each one at the slot
 * equal to its condition's integer value so the indexer can read it directly. Each conditional
 * style keeps a reference to its TableStyle, gets its DocumentManager from it, and takes its
 * parent style from that TableStyle's owner. It forwards change notifications to the TableStyle,
 * so they follow that style's BeginUpdate/EndUpdate batching.
 */
#region Using Directives

using DevExpress.XtraRichTextEdit.Utils;

#endregion

namespace DevExpress.XtraRichTextEdit {
	#region TableConditionalStyle
	/// <summary>
	/// Base class of the twelve condition styles. Subclasses supply only the Condition value and
	/// EvaluateCondition. Document access, parent lookup and change notification all go through the
	/// owning TableStyle.
	/// </summary>
	public abstract class TableConditionalStyle : StyleBase {
		#region Static Members
		/// <summary>
		/// Maps each TableCondition case to its subclass and passes the same owner to each.
		/// TableStyleConditions calls this with every integer from 0 to 11, so any of those values
		/// that is not one of the twelve cases goes to the default branch and
		/// Exceptions.ThrowArgumentException. The null return after that call is reached only if
		/// the helper returns.
		/// </summary>
		public static TableConditionalStyle CreateStyle(TableStyle owner, TableCondition condition) {
			switch (condition) {
				case TableCondition.FirstRow:
					return new FirstRowConditionalStyle(owner);
				case TableCondition.LastRow:
					return new LastRowConditionalStyle(owner);
				case TableCondition.FirstColumn:
					return new FirstColumnConditionalStyle(owner);
				case TableCondition.LastColumn:
					return new LastColumnConditionalStyle(owner);
				case TableCondition.OddColumnBanding:
					return new OddColumnBandingConditionalStyle(owner);
				case TableCondition.EvenColumnBanding:
					return new EvenColumnBandingConditionalStyle(owner);
				case TableCondition.OddRowBanding:
					return new OddRowBandingConditionalStyle(owner);
				case TableCondition.EvenRowBanding:
					return new EvenRowBandingConditionalStyle(owner);
				case TableCondition.TopLeftCell:
					return new TopLeftCellConditionalStyle(owner);
				case TableCondition.TopRightCell:
					return new TopRightCellConditionalStyle(owner);
				case TableCondition.BottomLeftCell:
					return new BottomLeftCellConditionalStyle(owner);
				case TableCondition.BottomRightCell:
					return new BottomRightCellConditionalStyle(owner);
				default:
					Exceptions.ThrowArgumentException("condition", condition);
					return null;
			}
		}
		#endregion
		/// <summary>
		/// The TableStyle this condition belongs to. The constructor sends a null owner to
		/// Exceptions.ThrowArgumentException before storing it.
		/// </summary>
		TableStyle owner;
		protected TableConditionalStyle(TableStyle owner)
			: base() {
			if (owner == null)
				Exceptions.ThrowArgumentException("owner", owner);
			// The owner is stored before CreateInnerStyles and SubscribeInnerStylesEvents run,
			// because DocumentManager and ParentStyle read this field and would fail if those
			// calls used them earlier.
			this.owner = owner;
			CreateInnerStyles();
			SubscribeInnerStylesEvents();
		}
		public override DocumentManager DocumentManager { get { return owner.DocumentManager; } }
		protected internal abstract TableCondition Condition { get; }
		internal TableStyle Owner { get { return owner; } }
		/// <summary>
		/// The parent is the owner's owner, cast to Style. If the TableStyle belongs to a StyleBase
		/// that is not a Style, this cast throws InvalidCastException.
		/// </summary>
		public override Style ParentStyle { get { return (Style)owner.Owner; } }
		public abstract bool EvaluateCondition();
		/// <summary>
		/// Change notifications are passed to the owning TableStyle rather than raised here. While
		/// that TableStyle is inside BeginUpdate, only the first change of the batch raises
		/// Changing, and Changed waits for the outermost EndUpdate.
		/// </summary>
		protected override void RaiseOnChanging() {
			owner.OnChanging();
		}
		protected override void RaiseOnChanged() {
			owner.OnChanged();
		}
	}
	#endregion
	#region FirstRowConditionalStyle
	/// <summary>
	/// Each subclass below differs only in the TableCondition it reports. The assert in
	/// TableStyleConditions depends on that value matching the case that created the instance.
	/// </summary>
	public class FirstRowConditionalStyle : TableConditionalStyle {
		public FirstRowConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.FirstRow; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region LastRowConditionalStyle
	public class LastRowConditionalStyle : TableConditionalStyle {
		public LastRowConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.LastRow; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region FirstColumnConditionalStyle
	public class FirstColumnConditionalStyle : TableConditionalStyle {
		public FirstColumnConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.FirstColumn; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region LastColumnConditionalStyle
	public class LastColumnConditionalStyle : TableConditionalStyle {
		public LastColumnConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.LastColumn; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region OddColumnBandingConditionalStyle
	public class OddColumnBandingConditionalStyle : TableConditionalStyle {
		public OddColumnBandingConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.OddColumnBanding; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region EvenColumnBandingConditionalStyle
	public class EvenColumnBandingConditionalStyle : TableConditionalStyle {
		public EvenColumnBandingConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.EvenColumnBanding; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region OddRowBandingConditionalStyle
	public class OddRowBandingConditionalStyle : TableConditionalStyle {
		public OddRowBandingConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.OddRowBanding; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region EvenRowBandingConditionalStyle
	public class EvenRowBandingConditionalStyle : TableConditionalStyle {
		public EvenRowBandingConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.EvenRowBanding; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region TopLeftCellConditionalStyle
	public class TopLeftCellConditionalStyle : TableConditionalStyle {
		public TopLeftCellConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.TopLeftCell; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region TopRightCellConditionalStyle
	public class TopRightCellConditionalStyle : TableConditionalStyle {
		public TopRightCellConditionalStyle(TableStyle owner)
			: base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.TopRightCell; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region BottomLeftCellConditionalStyle
	public class BottomLeftCellConditionalStyle : TableConditionalStyle {
		public BottomLeftCellConditionalStyle(TableStyle owner) : base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.BottomLeftCell; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	#region BottomRightCellConditionalStyle
	public class BottomRightCellConditionalStyle : TableConditionalStyle {
		public BottomRightCellConditionalStyle(TableStyle owner) : base(owner) {
		}
		protected internal override TableCondition Condition { get { return TableCondition.BottomRightCell; } }
		public override bool EvaluateCondition() {
			return false;
		}
	}
	#endregion
	/// <summary>
	/// Holds one conditional style for each TableCondition, all sharing one TableStyle owner. The
	/// array is filled only in the constructor, so the same style objects are returned for the
	/// whole life of this instance.
	/// </summary>
	public class TableStyleConditions {
		TableConditionalStyle[] conditions;

		public TableStyleConditions(TableStyle owner) {
			CreateConditions(owner);
		}
		/// <summary>
		/// Uses the condition's integer value as the array index: for example, a condition whose
		/// value is 3 reads conditions[3]. In debug builds the assert checks that the style in that
		/// slot reports the same condition. A value outside 0 to 11 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public TableConditionalStyle this[TableCondition condition] {
			get {
				System.Diagnostics.Debug.Assert(conditions[(int)condition].Condition == condition);
				return conditions[(int)condition];
			}
		}

		private void CreateConditions(TableStyle owner) {
			// The size of 12 matches the twelve cases in CreateStyle. Slot i gets the style
			// created for (TableCondition)i, and the assert checks that this style reports i. That
			// holds only if the twelve members handled by CreateStyle have exactly the values 0 to
			// 11.
			this.conditions = new TableConditionalStyle[12];
			for (int i = 0; i < 12; i++) {
				this.conditions[i] = TableConditionalStyle.CreateStyle(owner, (TableCondition)i);
				System.Diagnostics.Debug.Assert((int)conditions[i].Condition == i);
			}
		}
	}
}
