/*
 * An exception type that only passes its message to Exception.
 */
using System;
namespace DevExpress.XtraCharts {
	public class InvalidOwnerException : Exception{		
		public InvalidOwnerException(string message) : base(message) {}
	}
}
