/*
 * Builds a name that is not in a list by appending 1, 2, 3 and so on to a base name.
 */
namespace DevExpress.XtraCharts.Native {
	using System;

	public sealed class NameGenerator {
		static bool TestName(string[] nameList, string name) {
			for(int i = 0; i < nameList.Length; i++) {
				if(nameList[i] == name) return false;
			}
			return true;
		}
		public static string UniqueName(string baseName, string[] nameList) {
			int i = 1;
			string currentTestName = null;

			do {
				// With base "Series" and list {"Series1"}, the result is "Series2"; the comparison
				// is case-sensitive.
				currentTestName = baseName + Convert.ToString(i++);
			} while(!TestName(nameList, currentTestName));
			
			return currentTestName;
		}
		NameGenerator() { }
	}
}
