/*
 * Scroll bar background, bar and border colors, read-only to callers and saved or loaded as a
 * ScrollBar XML element. WriteToXml and ReadFromXml visit the three colors in the same order, and
 * the reader depends on that order. A new color must therefore be added at the same position in
 * both methods.
 */
using System.Drawing;
using System.Xml;

namespace DevExpress.XtraCharts.Native {
	public class ScrollBarAppearance : AppearanceBase {
		public Color BackColor { 
			get { return backColor; }
		}
		public Color BarColor { 
			get { return barColor; }
		}
		public Color BorderColor { 
			get { return borderColor; }
		}

		Color backColor;
		Color barColor;
		Color borderColor;

		public class XmlKeys {
			public const string Name = "ScrollBar";
			public const string BackColor = "BackColor";
			public const string BarColor = "BarColor";
			public const string BorderColor = "BorderColor";
		}
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(XmlKeys.Name);
			XmlUtils.WriteColor(xmlWriter, backColor, XmlKeys.BackColor);
			XmlUtils.WriteColor(xmlWriter, barColor, XmlKeys.BarColor);
			XmlUtils.WriteColor(xmlWriter, borderColor, XmlKeys.BorderColor);
			xmlWriter.WriteEndElement();
		}
		/// <summary>
		/// This is the only place the fields are set. Before a read, all three colors hold
		/// default(Color), which is Color.Empty.
		/// </summary>
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(XmlKeys.Name);
			backColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BackColor);
			barColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BarColor);
			borderColor = XmlUtils.ReadColor(xmlReader, XmlKeys.BorderColor);
			xmlReader.ReadEndElement();
		}
	}
}
