/*
 * Resolves the real type of a diagram tag while the page is parsed: it reads DiagramTypeName from
 * the enclosing CustomControlBuilder's attributes, loads that type, and throws TypeLoadException
 * if it cannot be found.
 */
using System;
using System.Web.UI;
using System.Collections;

namespace DevExpress.XtraCharts.Native {
	public class DiagramControlBuilder : ControlBuilder {
		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs) {
			CustomControlBuilder builder = (CustomControlBuilder)parentBuilder;
			string diagramType = (string)builder.Attribs["DiagramTypeName"];
			type = ReflectionHelper.GetTypeByTypeName(diagramType);
			if(type == null)
				throw new TypeLoadException();
			base.Init(parser, parentBuilder, type, tagName, id, attribs);
		}
	}
}
