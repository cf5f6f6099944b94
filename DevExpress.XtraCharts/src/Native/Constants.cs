/*
 * Holds a shared string constant; the private constructor blocks instantiation.
 */
namespace DevExpress.XtraCharts.Native {
	public sealed class Constants {
		public const string HiddenSerializableStringValue = "to be serialized";

		Constants() {
		}
	}
}
