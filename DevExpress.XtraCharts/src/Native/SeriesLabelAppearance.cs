/*
 * Back, text, border and connector colors for series labels, saved as a SeriesLabel element. Point
 * and pie view appearances nest this element inside their own. ReadEndElement must therefore
 * consume exactly the SeriesLabel end tag so the parent's next read lines up.
 */
namespace DevExpress.XtraCharts.Native {
	using System.Drawing;
	using System.Xml;

	public class SeriesLabelAppearance : AppearanceBase {
		public Color BackColor { 
			get { return backColor; }
		}
		public Color TextColor { 
			get { return textColor; }
		}
		public Color BorderColor { 
			get { return borderColor; }
		}
		public Color ConnectorColor { 
			get { return connectorColor; }
		}

		/// <summary>
		/// These colors stay Color.Empty until ReadFromXml runs.
		/// </summary>
		Color textColor;
		Color backColor;
		Color borderColor;
		Color connectorColor;

		public class XmlKeys {
			public const string Name = "SeriesLabel";
			public const string BackColor = "BackColor";
			public const string TextColor = "TextColor";
			public const string BorderColor = "BorderColor";
			public const string ConnectorColor = "ConnectorColor";
		}
		/// <summary>
		/// The write order is back, text, border, connector, which differs from the field
		/// declaration order. ReadFromXml follows this write order, not the field order.
		/// </summary>
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			XmlUtils.WriteColor(xmlWriter, backColor, XmlKeys.BackColor);
			XmlUtils.WriteColor(xmlWriter, textColor, XmlKeys.TextColor);
			XmlUtils.WriteColor(xmlWriter, borderColor, XmlKeys.BorderColor);
			XmlUtils.WriteColor(xmlWriter, connectorColor, XmlKeys.ConnectorColor);
			xmlWriter.WriteEndElement();
		}
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			backColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BackColor);
			textColor = XmlUtils.ReadColor(xmlReader, XmlKeys.TextColor);
			borderColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BorderColor);
			connectorColor = XmlUtils.ReadColor(xmlReader, XmlKeys.ConnectorColor);
			xmlReader.ReadEndElement();
		}
	}
}
