/*
 * Marker attribute with no parameters or data of its own.
 */
namespace DevExpress.XtraCharts.Native {
	using System;

	public class NonTestablePropertyAttribute : System.Attribute {
		public NonTestablePropertyAttribute() {
		}
	}
}
