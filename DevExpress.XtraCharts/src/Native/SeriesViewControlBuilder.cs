/*
 * Before base initialization, swaps the tag's declared type for the type named by the parent
 * builder's SeriesViewTypeName attribute, so the markup builds that concrete series view.
 */
using System.Web.UI;
using System;
using System.Collections;

namespace DevExpress.XtraCharts.Native {
	public class SeriesViewControlBuilder : ControlBuilder {
		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs) {
			CustomControlBuilder ccb = (CustomControlBuilder)parentBuilder;
			string viewTypeName = (string)ccb.Attribs["SeriesViewTypeName"];
			Type viewType = ReflectionHelper.GetTypeByTypeName(viewTypeName);
			// An unresolvable type name stops parsing here.
			if (viewType == null)
				throw new TypeLoadException();

			type = viewType;

			base.Init(parser, parentBuilder, type, tagName, id, attribs);
		}
	}
}
