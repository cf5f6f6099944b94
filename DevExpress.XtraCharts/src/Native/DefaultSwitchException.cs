/*
 * Parameterless exception type with no message or data of its own.
 */
namespace DevExpress.XtraCharts.Native {
	using System;

	public class DefaultSwitchException : Exception {
		public DefaultSwitchException() {
		}
	}
}
