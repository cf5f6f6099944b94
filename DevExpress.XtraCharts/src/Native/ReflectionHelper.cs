/*
 * Looks up the name, prefixed with DevExpress.XtraCharts, in the executing assembly; an unknown
 * name gives null.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Reflection;

	public class ReflectionHelper {
		public static Type GetTypeByTypeName(string typeName) {
			return Assembly.GetExecutingAssembly().GetType("DevExpress.XtraCharts." + typeName);
		}
	}
}
