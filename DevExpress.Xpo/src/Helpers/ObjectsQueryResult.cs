/*
 * Wraps an array of result collections, which can be replaced after construction through Results.
 */
namespace DevExpress.Xpo.Helpers {
	using System.Collections;
	using System.Resources;

	public class ObjectsQueryResult {
		ICollection[] results;
		public ICollection[] Results {
			get { return results; }
			set { results = value; }
		}
		public ObjectsQueryResult(ICollection[] results) {
			this.results = results;
		}
	}
}
