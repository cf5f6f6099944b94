/*
 * Appearance records for point, line, area and pie series views. Each one holds a border color
 * plus nested marker, label or fill-style settings, and saves or loads itself as one XML element.
 * WriteToXml and ReadFromXml visit the children in the same fixed order. Nested appearances write
 * and read their own elements inside the parent's element. Because of this, any change to one
 * method must be matched in the other. The getters return the owned nested objects themselves, so
 * callers and the reader share those instances.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Xml;
using DevExpress.Utils.Serializing;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Design;


namespace DevExpress.XtraCharts.Native {
    using DevExpress.Data;



	/// <summary>
	/// Element order inside PointSeriesView is BorderColor, then Marker, then SeriesLabel.
	/// ReadFromXml consumes them in that same sequence.
	/// </summary>
	public class PointSeriesViewAppearance : AppearanceBase 
	{
		public MarkerAppearance MarkerAppearance { 
			get { return markerAppearance; }
		}
		public SeriesLabelAppearance LabelAppearance { 
			get { return labelAppearance; }
		}
		public Color BorderColor { 
			get { return borderColor; }
		}
		/// <summary>
		/// These objects are created with the instance and never reassigned, so ReadFromXml loads
		/// into them in place.
		/// </summary>
		MarkerAppearance markerAppearance = new MarkerAppearance();
		SeriesLabelAppearance labelAppearance = new SeriesLabelAppearance();
		Color borderColor;

		class XmlKeys {
			public const string Name = "PointSeriesView";
			public const string BorderColor = "BorderColor";
		}
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			XmlUtils.WriteColor(xmlWriter, borderColor, XmlKeys.BorderColor);
			markerAppearance.WriteToXml(xmlWriter);
			labelAppearance.WriteToXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			borderColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BorderColor);
			markerAppearance.ReadFromXml(xmlReader);
			labelAppearance.ReadFromXml(xmlReader);
			xmlReader.ReadEndElement();
		}
	}


	/// <summary>
	/// Same layout as the point view but without a label: BorderColor followed by the Marker
	/// element.
	/// </summary>
	public class LineSeriesViewAppearance : AppearanceBase {
		public MarkerAppearance MarkerAppearance { 
			get { return markerAppearance; }
		}
		public Color BorderColor { 
			get { return borderColor; }
		}
		MarkerAppearance markerAppearance = new MarkerAppearance();
		Color borderColor;

		class XmlKeys {
			public const string Name = "LineSeriesView";
			public const string BorderColor = "BorderColor";
		}
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			XmlUtils.WriteColor(xmlWriter, borderColor, XmlKeys.BorderColor);
			markerAppearance.WriteToXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			borderColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BorderColor);
			markerAppearance.ReadFromXml(xmlReader);
			xmlReader.ReadEndElement();
		}
	}


    public class AreaSeriesViewAppearance : AppearanceBase {
        public Color BorderColor { 
			get { return borderColor; }
		}
		public PolygonFillStyle FillStyle { 
			get { return fillStyle; }
		}

		/// <summary>
		/// Built with no owning chart element. ReadFromXml passes this same instance to
		/// XmlUtils.ReadFillStyle instead of assigning a new one.
		/// </summary>
		PolygonFillStyle fillStyle = new PolygonFillStyle((ChartElement)null);
		Color borderColor;

		class XmlKeys {
			public const string Name = "AreaSeriesView";
			public const string BorderColor = "BorderColor";
			public const string FillStyle = "FillStyle";
		}
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			// The border color is written as a plain child element through Color2String. Reading
			// uses XmlUtils.ReadColor with the same BorderColor key.
			xmlWriter.WriteElementString(XmlKeys.BorderColor, XmlUtils.Color2String(borderColor));
			XmlUtils.WriteFillStyle(xmlWriter, fillStyle, XmlKeys.FillStyle);
			xmlWriter.WriteEndElement();
		}
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			borderColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BorderColor);
			XmlUtils.ReadFillStyle(xmlReader, fillStyle, XmlKeys.FillStyle);
			xmlReader.ReadEndElement();
		}
    }


    /// <summary>
    /// Combines the area view's border and fill with a series label appearance.
    /// </summary>
    public class PieSeriesViewAppearance : AppearanceBase {
        public Color BorderColor { 
			get { return borderColor; }
		}
		public PolygonFillStyle FillStyle { 
			get { return fillStyle; }
		}
		public SeriesLabelAppearance LabelAppearance { 
			get { return labelAppearance; }
		}

		PolygonFillStyle fillStyle = new PolygonFillStyle((ChartElement)null);
		SeriesLabelAppearance labelAppearance = new SeriesLabelAppearance();
		Color borderColor;

		class XmlKeys {
			public const string Name = "PieSeriesView";
			public const string BorderColor = "BorderColor";
			public const string FillStyle = "FillStyle";
		}
		/// <summary>
		/// Element order is BorderColor, FillStyle, then the nested SeriesLabel element.
		/// ReadFromXml expects exactly this sequence.
		/// </summary>
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			XmlUtils.WriteColor(xmlWriter, borderColor, XmlKeys.BorderColor);
			XmlUtils.WriteFillStyle(xmlWriter, fillStyle, XmlKeys.FillStyle);
			labelAppearance.WriteToXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			borderColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BorderColor);
			XmlUtils.ReadFillStyle(xmlReader, fillStyle, XmlKeys.FillStyle);
			labelAppearance.ReadFromXml(xmlReader);
			xmlReader.ReadEndElement();
		}
    }
}
