/*
 * Exception whose message always starts with the prefix "internal error: ".
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	
	public class InternalException : Exception {
		public InternalException(string message) : base("internal error: " + message) {
		}
	}
}
