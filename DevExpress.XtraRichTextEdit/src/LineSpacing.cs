/*
 * Turns a row's natural height into line spacing for each paragraph spacing mode. For the at-least
 * mode it also places the row's boxes so that their baselines share one line. Casts and integer
 * division truncate the results.
 */
using System;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Export.Rtf;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region MultipleSpacingCalculator
	public class MultipleSpacingCalculator : LineSpacingCalculatorBase {
		float multiplier;
		public MultipleSpacingCalculator(float multiplier) {
			if (multiplier <= 0.0f)
				Exceptions.ThrowArgumentException("multiplier", multiplier);
			this.multiplier = multiplier;
		}
		/// <summary>
		/// The cast drops the fraction: a 15-unit row with multiplier 1.15 gives 17.25, which is
		/// returned as 17.
		/// </summary>
		public override int CalculateSpacing(int rowHeight) {
			return (int)(rowHeight * multiplier);
		}
	}
	#endregion
	#region SingleSpacingCalculator
	public class SingleSpacingCalculator : LineSpacingCalculatorBase {
		public override int CalculateSpacing(int rowHeight) {
			return rowHeight;
		}
	}
	#endregion
	#region DoubleSpacingCalculator
	public class DoubleSpacingCalculator : LineSpacingCalculatorBase {
		public override int CalculateSpacing(int rowHeight) {
			return 2 * rowHeight;
		}
	}
	#endregion
	#region SesquialteralSpacingCalculator 
	public class SesquialteralSpacingCalculator : LineSpacingCalculatorBase {
		public override int CalculateSpacing(int rowHeight) {
			// Integer division drops the half: a 15-unit row gives 45 / 2 = 22.
			return (3 * rowHeight) / 2;
		}
	}
	#endregion
	#region AtLeastSpacingCalculator
	public class AtLeastSpacingCalculator : LineSpacingCalculatorBase {
		int spacing;
		public AtLeastSpacingCalculator(int spacing) {
			if (spacing <= 0)
				Exceptions.ThrowArgumentException("spacing", spacing);
			this.spacing = spacing;
		}
		public override int DefaultRowHeight { get { return spacing; } }
		public override int CalculateSpacing(int rowHeight) {
			// Rows shorter than the minimum grow to it, and taller rows keep their own height.
			return Math.Max(spacing, rowHeight);
		}
		public override void FormatRow(ParagraphFinalFormatter formatter, Row row) {
			BoxCollection boxes = row.Boxes;
			int count = FormatParagraphMarkBox(boxes, row);
			if (count <= 0)
				return;
			int[] descents = new int[count];
			int maxDescent = 0;
			int maxAscent = 0;
			// First pass: finds the deepest descent and the tallest ascent among the non-space
			// boxes. The tallest ascent becomes the row's baseline offset.
			for (int i = 0; i < count; i++) {
				Box box = boxes[i];
				if (box is SpaceBox)
					continue;
				int descent = formatter.CalcBoxDescent(box);
				int ascent = formatter.CalcBoxAscentAndFree(box);
				maxDescent = Math.Max(maxDescent, descent);
				maxAscent = Math.Max(maxAscent, ascent);
				descents[i] = descent;
			}
			row.BaseLineOffset = maxAscent;
			int bottom = row.Bounds.Bottom;
			// Second pass: each box is aligned to the row bottom, and each non-space box is then
			// lifted by the gap between the deepest descent and its own. With bottom 100 and
			// maxDescent 5, a box of height 20 and descent 3 gets Y = 80 - 2 = 78, so its baseline
			// sits at 95 = 100 - 5; space boxes stay on the bottom.
			for (int i = 0; i < count; i++) {
				Box box = boxes[i];
				Rectangle bounds = box.Bounds;
				bounds.Y = bottom - bounds.Height;
				if (!(box is SpaceBox))
					bounds.Y -= maxDescent - descents[i];
				box.Bounds = bounds;
			}
		}
	}
	#endregion
}
