/*
 * Defines named character constants for a dot, an underscore, a middle dot and a dash.
 */
namespace DevExpress.XtraRichTextEdit.Fld {
	#region Characters
	public sealed class Characters {
		#region Public fields
		public const char Dot = '.';
		public const char Underscore = '_';
		public const char MiddleDot = '·';
		public const char Dash = '-';
		#endregion
	}
	#endregion
}
