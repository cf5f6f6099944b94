/*
 * Supplies the RTF importer's handlers for groups it enters: destinations that take the
 * characters, keywords and control characters of one group, plus small holders for shape
 * properties, images and colors. ShapeInstanceDestination sends shape text to the state manager's
 * default destination and each shape property to a new ShapePropertyDestination. When a nested
 * property group named "pib" finishes, it inserts the image that property carried.
 * ShapePropertyPIBDestination hands a "pict" group to a PictureDestination and keeps that
 * picture's image info once the group ends.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region InfoDestination
	/// <summary>
	/// Supplies no keyword or control-character table, and a clone is a new instance with no state
	/// copied.
	/// </summary>
	public class InfoDestination : DestinationBase {
		public InfoDestination(RtfImporter importer) : base(importer) {
		}
		protected override Hashtable KeywordHT { get { return null; } }
		protected override Hashtable ControlCharHT { get { return null; } }
		protected override DestinationBase CreateClone() {
			return new InfoDestination(Importer);
		}
	}
	#endregion
	#region StyleSheetDestination
	/// <summary>
	/// Like InfoDestination, it supplies no keyword or control-character table and keeps no state
	/// of its own.
	/// </summary>
	public class StyleSheetDestination : DestinationBase {
		public StyleSheetDestination(RtfImporter importer) : base(importer) {
		}
		protected override Hashtable KeywordHT { get { return null; } }
		protected override Hashtable ControlCharHT { get { return null; } }
		protected override DestinationBase CreateClone() {
			return new StyleSheetDestination(Importer);
		}
	}
	#endregion
	#region RtfPropertyInfo
	/// <summary>
	/// Equality and hashing use only Name, so two infos with the same name but different values
	/// compare equal; a null Name hashes to 0.
	/// </summary>
	public class RtfPropertyInfo {
		string name = string.Empty;
		public RtfPropertyInfo() {
		}
		public string Name { get { return name; } set { name = value; } }
		object val;
		public object Value { get { return val; } set { val = value; } }
		public override bool Equals(object obj) {
			RtfPropertyInfo rpi = obj as RtfPropertyInfo;
			if (rpi == null)
				return false;
			return rpi.Name == Name;
		}
		public override int GetHashCode() {
			return Name != null ? Name.GetHashCode() : 0;
		}
	}
	#endregion
	#region ShapeInstanceDestination
	public class ShapeInstanceDestination : DestinationBase {
		/// <summary>
		/// Built once when the type is initialized and shared by every instance, since the handlers
		/// are static and receive the importer as an argument.
		/// </summary>
		static Hashtable keywordHT = CreateKeywordTable();
		static Hashtable CreateKeywordTable() {
			Hashtable result = new Hashtable();
			result["bin"] = new TranslateKeywordHandler(DestinationBase.OnBinKeyword);
			result["shptxt"] = new TranslateKeywordHandler(OnShapeTextKeyword);
			result["sp"] = new TranslateKeywordHandler(OnShapePropertyKeyword);
			return result;
		}
		/// <summary>
		/// Replaces the current destination with the default one, so the text that follows is
		/// imported as ordinary document content.
		/// </summary>
		static void OnShapeTextKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination = importer.StateManager.CreateDefaultDestination();
		}
		/// <summary>
		/// Each "sp" keyword starts a fresh property destination; its result comes back through
		/// NestedGroupFinished.
		/// </summary>
		static void OnShapePropertyKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination = new ShapePropertyDestination(importer);
		}
		public ShapeInstanceDestination(RtfImporter rtfImporter) : base(rtfImporter) {
		}
		public override void ProcessControlChar(char ch) {
		}
		/// <summary>
		/// Unknown keywords return false so the caller can deal with them; a found handler gets the
		/// parameter and its flag unchanged.
		/// </summary>
		public override bool ProcessKeyword(string keyword, int parameterValue, bool hasParameter) {
			TranslateKeywordHandler handler = (TranslateKeywordHandler)KeywordHT[keyword];
			if (handler != null) {
				handler(Importer, parameterValue, hasParameter);
				return true;
			}
			return false;
		}
		public override void ProcessChar(char ch) {
		}
		protected override Hashtable ControlCharHT { get { return null; } }
		protected override Hashtable KeywordHT { get { return keywordHT; } }
		protected override DestinationBase CreateClone() {
			return new ShapeInstanceDestination(Importer);
		}
		/// <summary>
		/// Other nested destinations and other property names are ignored; for "pib" the property's
		/// Value is taken as an RtfImageInfo.
		/// </summary>
		public override void NestedGroupFinished(DestinationBase nestedDestination) {
			ShapePropertyDestination spd = nestedDestination as ShapePropertyDestination;
			if (spd != null) {
				if (spd.PropertyInfo.Name == "pib")
					InsertImage ((RtfImageInfo)spd.PropertyInfo.Value);
			}
		}
		/// <summary>
		/// The image is inserted first, then paragraph properties are reset through the keyword
		/// handler with parameter 0, then a paragraph is inserted, so the image is followed by its
		/// own paragraph mark.
		/// </summary>
		void InsertImage(RtfImageInfo imageInfo) {
			DefaultDestination.InsertImage(Importer, imageInfo);
			DefaultDestination.OnResetParagraphPropertiesKeyword(Importer, 0, false);
			DefaultDestination.InsertParagraph(Importer);
		}
	}
	#endregion
	#region ShapePropertyNameDestination
	public class ShapePropertyNameDestination : DestinationBase {
		/// <summary>
		/// Grows one character at a time: the characters 'p', 'i', 'b' give "pib".
		/// </summary>
		string propertyName = string.Empty;
		public ShapePropertyNameDestination(RtfImporter rtfImporter) : base(rtfImporter) {
		}
		protected override Hashtable ControlCharHT { get { return null; } }
		protected override Hashtable KeywordHT { get { return null; } }
		public override void ProcessControlChar(char ch) {
		}
		public override bool ProcessKeyword(string keyword, int parameterValue, bool hasParameter) {
			return false;
		}
		public override void ProcessChar(char ch) {
			propertyName += ch;
		}
		/// <summary>
		/// The clone copies the text gathered so far, so it carries on the same name.
		/// </summary>
		protected override DestinationBase CreateClone() {
			ShapePropertyNameDestination result = new ShapePropertyNameDestination(Importer);
			result.propertyName = propertyName;
			return result;
		}
		public string PropertyName { get { return propertyName; } }
	}
	#endregion
	#region ShapePropertyPIBDestination
	public class ShapePropertyPIBDestination : DestinationBase {
		RtfImageInfo imageInfo;
		public ShapePropertyPIBDestination(RtfImporter rtfImporter) : base(rtfImporter) {
		}
		protected override Hashtable ControlCharHT { get { return null; } }
		protected override Hashtable KeywordHT { get { return null; } }
		public override void ProcessControlChar(char ch) {
		}
		/// <summary>
		/// Only "pict" is recognized; it switches the importer to a new PictureDestination for the
		/// picture group.
		/// </summary>
		public override bool ProcessKeyword(string keyword, int parameterValue, bool hasParameter) {
			if (keyword == "pict") {
				PictureDestination destination = new PictureDestination(Importer);
				Importer.Destination = destination;
				return true;
			}
			return false;
		}
		public override void ProcessChar(char ch) {
		}
		/// <summary>
		/// The clone keeps any image info already captured.
		/// </summary>
		protected override DestinationBase CreateClone() {
			ShapePropertyPIBDestination result = new ShapePropertyPIBDestination(Importer);
			result.imageInfo = imageInfo;
			return result;
		}
		public RtfImageInfo ImageInfo { get { return imageInfo; } }
		/// <summary>
		/// imageInfo stays null until a nested PictureDestination finishes.
		/// </summary>
		public override void NestedGroupFinished(DestinationBase nestedDestination) {
			PictureDestination pd = nestedDestination as PictureDestination;
			if (pd != null)
				imageInfo = pd.GetImageInfo();
		}
	}
	#endregion
	#region RtfImageInfo
	public class RtfImageInfo {
		Image image;
		Size sizeInDocuments;
		int scaleX;
		int scaleY;
		public Image Image {
			get { return image; }
			set { image = value; }
		}
		public Size SizeInDocuments {
			get { return sizeInDocuments; }
			set { sizeInDocuments = value; }
		}
		public int ScaleX {
			get { return scaleX; }
			set { scaleX = value; }
		}
		public int ScaleY {
			get { return scaleY; }
			set { scaleY = value; }
		}
	}
	#endregion
	#region ColorCollection
	/// <summary>
	/// Typed wrapper over CollectionBase's inner list, with each item stored as a boxed Color.
	/// </summary>
	public class ColorCollection : System.Collections.CollectionBase {
		// Methods
		public void CopyTo(Color[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index at which the color was added, which is the old count.
		/// </summary>
		public int Add(Color color) {
			return List.Add(color);
		}
		public int IndexOf(Color color) {
			return List.IndexOf(color);
		}
		public bool Contains(Color color) {
			return List.Contains(color);
		}
		/// <summary>
		/// Removes only the first matching color, and does nothing if the color is absent.
		/// </summary>
		public void Remove(Color color) {
			int index = IndexOf(color);
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, Color color) {
			List.Insert(index, color);
		}
		// Properties
		public virtual Color this[int index] { get { return (Color)List[index]; } }
	}
	#endregion
}
