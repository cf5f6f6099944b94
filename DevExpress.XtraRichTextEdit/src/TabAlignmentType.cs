/*
 * How text aligns at a tab stop: left, center, right or decimal.
 */
using System;
namespace DevExpress.XtraRichTextEdit {
	#region TabAlignmentType (enum)
	public enum TabAlignmentType {
		Left,
		Center,
		Right,
		Decimal
	}
	#endregion
}
