/*
 * Mapping modes numbered one to eight, matching the values of the Windows GDI mapping-mode
 * constants.
 */
namespace DevExpress.XtraRichTextEdit.Utils {
	#region MapMode
	public enum MapMode {
		Text = 1,
		LowMetric = 2,
		HighMetric = 3,
		LowEnglish = 4,
		HighEnglish = 5,
		Twips = 6,
		Isotropic = 7,
		Anisotropic = 8
	}
	#endregion
}
