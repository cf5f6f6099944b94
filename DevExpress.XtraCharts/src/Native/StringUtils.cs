/*
 * Converts between a string array and one string whose lines are separated by CR LF, so {"a","b"}
 * becomes "a\r\nb" and back.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Text;
	using System.Text.RegularExpressions;

	public sealed class StringUtils {
		public static string StringArrayToString(string[] array) {
			if (array == null || array.Length <= 0)
				return string.Empty;
			StringBuilder sb = new StringBuilder(array[0]);
			for (int i = 1, n = array.Length; i < n; i++) {
				sb.Append("\r\n");
				sb.Append(array[i]);
			}
			return sb.ToString();
		}
		public static string[] StringToStringArray(string str) {
			// Null gives an empty array, but an empty string gives one empty element.
			return (str != null) ? Regex.Split(str, "\r\n") : new string[0];
		}

		StringUtils() {
		}
	}
}
