/*
 * Marker appearance holding only a fill style, saved as a Marker element with a single FillStyle
 * child. Point and line view appearances write and read this element inside their own, so its
 * layout must stay in step with them.
 */
namespace DevExpress.XtraCharts.Native {
    using System.Xml;

	public class MarkerAppearance : AppearanceBase {
		public PolygonFillStyle FillStyle { 
			get { return fillStyle; }
		}

		PolygonFillStyle fillStyle = new PolygonFillStyle((ChartElement)null);

		public class XmlKeys {
			public const string Name = "Marker";
			public const string FillStyle = "FillStyle";
		}
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			XmlUtils.WriteFillStyle(xmlWriter, fillStyle, XmlKeys.FillStyle);
			xmlWriter.WriteEndElement();
		}
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			XmlUtils.ReadFillStyle(xmlReader, fillStyle, XmlKeys.FillStyle);
			xmlReader.ReadEndElement();
		}
	}
}
