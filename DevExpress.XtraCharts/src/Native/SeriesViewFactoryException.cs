/*
 * Exception type carrying an optional message and inner exception for series view factory
 * failures.
 */
using System;

namespace DevExpress.XtraCharts.Native {
	public class SeriesViewFactoryException : Exception {
		public SeriesViewFactoryException() { }
		public SeriesViewFactoryException(string message) : base(message) { }
		public SeriesViewFactoryException(string message, Exception innerException) : base(message, innerException) { }
	}
}
