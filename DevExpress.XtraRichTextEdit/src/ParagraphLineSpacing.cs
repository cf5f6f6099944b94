/*
 * Line spacing modes with fixed values: single, one-and-a-half, double, multiple, exact or minimum
 * height.
 */
using System;
namespace DevExpress.XtraRichTextEdit {
	#region ParagraphLineSpacing (enum)
	public enum ParagraphLineSpacing {
		Single = 0,
		Sesquialteral = 1,
		Double = 2,
		Multiple = 3,
		Exactly = 4,
		AtLeast = 5
	}
	#endregion
}
