/*
 * ASP.NET control builder that remembers the tag's attribute dictionary and exposes it through
 * Attribs.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Collections;
	using System.Web.UI;
	
	public class CustomControlBuilder : ControlBuilder {
		IDictionary attribs;
		public IDictionary Attribs { get { return attribs; } } 
		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs) {
			// Attribs stays null until Init has been called.
			this.attribs = attribs;
			base.Init(parser, parentBuilder, type, tagName, id, this.attribs);
		}
	}
}
