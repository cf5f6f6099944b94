/*
 * Breaks one paragraph at a time into rows as a state machine. Format stores the iterator, begins
 * the paragraph on the RowsController and enters RowEmpty. It then calls the current state's
 * ContinueFormat until a state of type Final is reached, and ends the paragraph. ChangeState
 * creates each state object and records the row start, word start and last tab start positions.
 * The Rollback methods later use these positions to rewind the active iterator (the state's own
 * iterator if it has one, else the paragraph iterator) and to drop boxes from the RowsController.
 * The Measure methods here give empty sizes, and subclasses supply real measurements.
 */
#region Using Directives

using System;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.Utils.Drawing;
using DevExpress.XtraRichTextEdit.Utils;
#endregion

namespace DevExpress.XtraRichTextEdit {
	#region ParagraphFormatter
	public class ParagraphFormatter : IObjectMeasurer {
		#region Fields
		/// <summary>
		/// One static instance per box kind, shared by every formatter instance.
		/// </summary>
		internal static TextBox textBox = new TextBox();
		internal static InlinePictureBox inlinePictureBox = new InlinePictureBox();
		internal static SpaceBox spaceBox = new SpaceBox();
		internal static ParagraphMarkBox paragraphBox = new ParagraphMarkBox();
		internal static LineBreakBox lineBreakBox = new LineBreakBox();
		internal static HyphenBox hyphenBox = new HyphenBox();
		internal static TabSpaceBox tabSpaceBox = new TabSpaceBox();
		FormatterStateBase state;
		ParagraphIterator iterator; 
		SyllableIterator syllableIterator;
		RowsController rowsController;
		FormatterPosition rowStartPos;
		FormatterPosition wordStartPos;
		/// <summary>
		/// Null when no tab has been started in the current row; RollbackToLastTab then does
		/// nothing.
		/// </summary>
		FormatterPosition lastTabStartPos;
		DocumentManager documentManager;
		bool suppressHyphenation;
		#endregion
		public  ParagraphFormatter(DocumentManager documentManager, RowsController rowsController) { 
			Initialize(documentManager, rowsController);
		}
		#region Properties
		public ParagraphIterator Iterator { get { return iterator; }
		}
		public ParagraphIterator SyllableIterator { get { return syllableIterator; }
		}
		public Row CurrentRow { get { return RowsController.CurrentRow; } }
		public FormatterPosition RowStartPos { get { return rowStartPos; } }
		public FormatterPosition WordStartPos { get { return wordStartPos; } }
		internal RowsController RowsController { get { return rowsController; } }
		public DocumentManager DocumentManager { get { return documentManager; } }
		internal bool SuppressHyphenation { get { return suppressHyphenation; } }
		#endregion
		/// <summary>
		/// Order matters here. For RowEmpty, RowTextSplit and RowEmptyHyphenation, the row start is
		/// recorded before the new state exists, so GetActiveIterator still reads the previous
		/// state's iterator. For cases such as RowWithTextOnly, the state is created first and the
		/// word start comes from the new state's iterator.
		/// </summary>
		public virtual void ChangeState(FormatterState stateType) {
			switch (stateType) {
				case FormatterState.RowEmpty:
					StartNewRow();
					state = new StateRowEmpty(this);
					break;
				case FormatterState.RowWithSpacesOnly:
					state = new StateRowWithSpacesOnly(this);
					break;
				case FormatterState.RowWithTextOnly:
					state = new StateRowWithTextOnly(this);
					StartNewWord();
					break;
				case FormatterState.RowWithTextOnlyAfterFirstLeadingTab:
					state = new StateRowWithTextOnlyAfterFirstLeadingTab(this);
					StartNewWord();
					break;
				case FormatterState.RowFirstLeadingTab:
					state = new StateRowFirstLeadingTab(this);
					break;
				case FormatterState.RowLeadingTab:
					StartNewTab();
					state = new StateRowLeadingTab(this);
					break;
				case FormatterState.RowTab:
					StartNewTab();
					state = new StateRowTab(this);
					break;
				case FormatterState.RowSpaces:
					ResetLastTabPosition();
					state = new StateRowSpaces(this);
					break;
				case FormatterState.RowText:
					StartNewWord();
					state = new StateRowText(this);
					break;
				case FormatterState.RowTextSplit:
					StartNewRow();
					state = new StateRowTextSplit(this);
					break;
				case FormatterState.RowTextSplitAfterFirstLeadingTab:
					state = new StateRowTextSplitAfterFirstLeadingTab(this);
					StartNewWord();
					break;
				case FormatterState.RowEmptyHyphenation:
					// Each hyphenation state first makes sure a syllable iterator exists.
					UpdateSyllableIterator();
					StartNewRow();
					state = new StateRowEmptyHyphenation(this);
					break;
				case FormatterState.RowTextHyphenationFirstSyllable:
					UpdateSyllableIterator();
					state = new StateRowTextHyphenationFirstSyllable(this);
					StartNewWord();
					break;
				case FormatterState.RowTextHyphenationFirstSyllableAfterFirstLeadingTab:
					UpdateSyllableIterator();
					state = new StateRowTextHyphenationFirstSyllableAfterFirstLeadingTab(this);
					StartNewWord();
					break;
				case FormatterState.RowTextHyphenation:
					UpdateSyllableIterator();
					state = new StateRowTextHyphenation(this);
					StartNewWord();
					break;
				case FormatterState.Final:
					state = new StateFinal(this);
					break;
				case FormatterState.RowLineBreak:
					// The line-break state is given the state being replaced, so it is built with
					// knowledge of the state that was active before it.
					state = new StateRowLineBreak(this, state);
					break;
				default:
					Exceptions.ThrowInternalException();
					break;
			}
		}
		protected virtual void Initialize(DocumentManager documentManager, RowsController rowsController) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			if (rowsController == null)
				Exceptions.ThrowArgumentException("rowsController", rowsController);
			this.documentManager = documentManager;
			this.rowsController = rowsController;
		}
		ParagraphIterator GetActiveIterator() {
			if (state != null) {
				ParagraphIterator stateIterator = state.Iterator;
				if (stateIterator != null)
					return stateIterator;
			}
			return Iterator;
		}
		/// <summary>
		/// Creates the syllable iterator only when none exists, over Iterator and the document's
		/// hyphenizer, so later hyphenation states reuse it until ClearSyllableIterator.
		/// </summary>
		public void UpdateSyllableIterator() {
			if (syllableIterator == null)
				syllableIterator = new SyllableIterator(Iterator, this.DocumentManager.GetHyphenizer());
		}
		public void ClearSyllableIterator() {
			syllableIterator = null;
		}
		/// <summary>
		/// Each ContinueFormat call may switch state through ChangeState, and the loop stops only
		/// once the state type is Final.
		/// </summary>
		public void Format(ParagraphIterator iterator) {
			if (iterator == null)
				Exceptions.ThrowArgumentException("iterator", iterator);
			this.iterator = iterator;
			BeginParagraph();
			ChangeState(FormatterState.RowEmpty);
			do {
				state.ContinueFormat();
			}
			while (state.Type != FormatterState.Final);
			EndParagraph();
		}
		void BeginParagraph() {
			Paragraph paragraph = Iterator.Paragraph;
			RowsController.BeginParagraph(paragraph);
			// Hyphenation is off for the paragraph when the paragraph suppresses it or the
			// document does not hyphenate.
			suppressHyphenation = paragraph.SuppressHyphenation || !DocumentManager.HyphenateDocument;
		}
		void EndParagraph() {
			RowsController.EndParagraph();
		}
		public virtual void MeasureText(BoxInfo boxInfo, string text, FontInfo fontInfo) {
			boxInfo.Size = Size.Empty;
		}
		public virtual Size MeasureInlinePicture(InlinePictureRange pic) {
			return Size.Empty;
		}
		/// <summary>
		/// Looks up the range where the box starts and passes this formatter as the measurer, so
		/// the range calls back into the Measure overrides.
		/// </summary>
		public void MeasureText(BoxInfo boxInfo) {
			TextRangeBase range = DocumentManager.PieceTable.Ranges[boxInfo.StartPos.RangeIndex];
			range.Measure(boxInfo, this);
		}
		public virtual void MeasureSpaces(BoxInfo boxInfo) {
			boxInfo.Size = Size.Empty;
		}
		public virtual void MeasureTab(BoxInfo boxInfo) {
			boxInfo.Size = Size.Empty;
		}
		public virtual void MeasureParagraphMark(BoxInfo boxInfo) {
			boxInfo.Size = Size.Empty;
		}
		public virtual void MeasureLineBreakMark(BoxInfo boxInfo) {
			boxInfo.Size = Size.Empty;
		}
		public virtual Size MeasureHyphen(FormatterPosition prevCharacterPos, BoxInfo hyphenBoxInfo) {
			return Size.Empty;
		}
		/// <summary>
		/// Starting a row also clears the last tab and starts a new word, so word and row begin at
		/// the same position.
		/// </summary>
		void StartNewRow() {
			rowStartPos = GetActiveIterator().GetCurrentPosition();
			ResetLastTabPosition();
			StartNewWord();
		}
		public void StartNewTab() {
			StartNewWord();
			lastTabStartPos = GetActiveIterator().GetCurrentPosition();
		}
		public void StartNewWord() {
			wordStartPos = GetActiveIterator().GetCurrentPosition();
			RowsController.StartNewWord();
		}
		/// <summary>
		/// Rewinds the iterator to the row start, clears the row's boxes in the RowsController, and
		/// forgets the last tab.
		/// </summary>
		public void RollbackToStartOfRow() {
			ParagraphIterator iterator = GetActiveIterator();
			iterator.SetPosition(RowStartPos);
			RowsController.ClearRow();
			ResetLastTabPosition();
		}
		void ResetLastTabPosition() {
			lastTabStartPos = null;
		}
		public void RollbackToLastTab() {
			ParagraphIterator iterator = GetActiveIterator();
			RollbackToLastTab(iterator);
		}
		/// <summary>
		/// Without a recorded tab the iterator is left where it is.
		/// </summary>
		public void RollbackToLastTab(ParagraphIterator iter) {
			if (lastTabStartPos != null) {
				iter.SetPosition(lastTabStartPos);
			}
		}
		public void RollbackToStartOfWord() {
			ParagraphIterator iterator = GetActiveIterator();
			RollbackToStartOfWord(iterator);
		}
		/// <summary>
		/// Rewinds to the word start and removes the last text boxes from the row.
		/// </summary>
		public void RollbackToStartOfWord(ParagraphIterator iter) {
			iter.SetPosition(WordStartPos);
			RowsController.RemoveLastTextBoxes();
		}
	}
	#endregion
}
