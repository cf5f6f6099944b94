/*
 * An exception that carries only the message passed to its constructor.
 */
namespace DevExpress.XtraCharts {
	using DevExpress.XtraCharts.Native;

	public class InvalidScaleTypeException : System.Exception {
		public InvalidScaleTypeException(string message) : base(message) { }
	}
}
