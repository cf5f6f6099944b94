/*
 * Returns the largest element of an int array, throwing the internal error exception for an empty
 * array.
 */
using System;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit.Utils {
	#region ArrayHelper
	public sealed class ArrayHelper {
		ArrayHelper() {
		}
		public static int MaxValue(int[] array) {
			int len = array.Length;
			if (len <= 0)
				Exceptions.ThrowInternalException();
			int result = array[0];
			for (int i = 1; i < len; i++)
				result = Math.Max(result, array[i]);
			return result;
		}
	}
	#endregion
}
