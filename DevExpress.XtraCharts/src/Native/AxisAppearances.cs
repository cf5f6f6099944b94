/*
 * Holds one text color for a title or label and saves or loads it as an XML element. The element's
 * name comes from the subclass constructor: AxisLabel, AxisTitle, Title or ChartTitle. Reading
 * expects the same name that writing used, so each subclass reads back only its own element.
 */
namespace DevExpress.XtraCharts.Native {
    using System.Drawing;
    using System.Xml;


    public abstract class TitleBaseAppearance : AppearanceBase {
		public Color TextColor { 
			get { return textColor; }
		}

		Color textColor;
		string xmlName = string.Empty;

		class XmlKeys {
			public const string TextColor = "TextColor";
		}
		public TitleBaseAppearance(string xmlName) {
			this.xmlName = xmlName;
		}
		public override void WriteToXml(XmlTextWriter xmlWriter) {
			xmlWriter.WriteStartElement(xmlName);
			xmlWriter.WriteElementString(XmlKeys.TextColor, XmlUtils.Color2String(textColor));
			xmlWriter.WriteEndElement();
		}
		/// <summary>
		/// ReadStartElement throws if the current element is not named xmlName. The TextColor child
		/// is read between the start and end tags, in the order WriteToXml wrote it.
		/// </summary>
		public override void ReadFromXml(XmlTextReader xmlReader) {
			xmlReader.ReadStartElement(xmlName);
			textColor = XmlUtils.ReadColor(xmlReader, XmlKeys.TextColor);
			xmlReader.ReadEndElement();
		}
	}

    public class AxisLabelAppearance : TitleBaseAppearance {
        public AxisLabelAppearance()
            : base("AxisLabel") {
        }
    }

	public class AxisTitleAppearance : TitleBaseAppearance {
		public AxisTitleAppearance() : base("AxisTitle") { }
	}

	public class ConstantLineTitleAppearance : TitleBaseAppearance {
		public ConstantLineTitleAppearance() : base("Title") { }
	}

	public class ChartTitleAppearance : TitleBaseAppearance {
		public ChartTitleAppearance() : base("ChartTitle") { }
	}
}
