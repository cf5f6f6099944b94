/*
 * Applies the final per-row formatting to a laid-out column. Rows are handled in order, and each
 * row gets line spacing, alignment, underline and strikeout computed for it. The line-spacing and
 * alignment calculators depend on the row's paragraph, so they are rebuilt only when a row's
 * paragraph differs from the previous row's. FormatColumn clears the cached paragraph, so the
 * first row of every column rebuilds them.
 */
namespace DevExpress.XtraRichTextEdit {
	#region ParagraphFinalFormatter
	public class ParagraphFinalFormatter {
		DocumentManager documentManager;
		Paragraph currentParagraph;
		LineSpacingCalculatorBase lineSpacingCalculator;
		ParagraphAlignmentCalculatorBase alignmentCalculator;
		UnderlineCalculator underlineCalculator;
		StrikeoutCalculator strikeoutCalculator;
		public ParagraphFinalFormatter(DocumentManager documentManager) {
			this.documentManager = documentManager;
			underlineCalculator = new UnderlineCalculator(documentManager);
			strikeoutCalculator = new StrikeoutCalculator(documentManager);
		}
		public void FormatColumn(Column column) {
			currentParagraph = null;
			Format(column.Rows);
		}
		void Format(RowCollection rows) {
			int count = rows.Count;
			for (int i = 0; i < count; i++)
				Format(rows[i]);
		}
		void Format(Row row) {
			// Consecutive rows of one paragraph reuse the calculators. After the null reset in
			// FormatColumn, the first row always triggers an update.
			if (row.Paragraph != currentParagraph)
				UpdateCurrentParagraph(row.Paragraph);
			// Line spacing runs before alignment and receives this formatter.
			lineSpacingCalculator.FormatRow(this, row);
			alignmentCalculator.AlignRow(row);
			underlineCalculator.Calculate(row);
			strikeoutCalculator.Calculate(row);
		}
		public virtual int CalcBoxDescent(Box box) {
			return box.CalcDescent(documentManager);
		}
		public virtual int CalcBoxAscentAndFree(Box box) {
			return box.CalcAscentAndFree(documentManager);
		}
		void UpdateCurrentParagraph(Paragraph paragraph) {
			currentParagraph = paragraph;
			lineSpacingCalculator = LineSpacingCalculatorBase.Create(currentParagraph);
			// The alignment calculator is picked by the paragraph's Alignment value, while line
			// spacing is created from the whole paragraph.
			alignmentCalculator = ParagraphAlignmentCalculatorBase.GetAlignmentCalculator(paragraph.Alignment);
		}
	}
	#endregion
}
