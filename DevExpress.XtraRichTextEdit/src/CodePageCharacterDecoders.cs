/*
 * Turns RTF characters that each hold one code-page byte into Unicode characters and passes them
 * to a DestinationBase. The Encoding is resolved once per decoder, falling back to
 * EmptyEncoding.Instance if GetEncoding throws. The two-byte decoder holds bytes until a pair is
 * complete, so callers must call Flush at the end.
 */
using System.Text;
using DevExpress.XtraRichTextEdit.Utils;
#region Standalone
namespace DevExpress.XtraRichTextEdit {
	#region CharacterDecoder
	public abstract class CharacterDecoder {
		Encoding encoding;
		public abstract void ProcessChar(DestinationBase destination, char ch);
		public abstract void Flush(DestinationBase destination);
		public CharacterDecoder(int codePage) {
			this.encoding = CreateCodePageEncoding(codePage);
		}
		protected Encoding Encoding { get { return encoding; } }
		internal static Encoding CreateCodePageEncoding(int codePage) {
			try {
				return Encoding.GetEncoding(codePage);
			} catch {
				return EmptyEncoding.Instance;
			}
		}
	}
	#endregion
	#region CodePageCharacterDecoder
	public class CodePageCharacterDecoder : CharacterDecoder {
		public CodePageCharacterDecoder(int codePage) : base(codePage) {
		}
		public override void ProcessChar(DestinationBase destination, char ch) {
			Encoding encoding = Encoding;
			// The cast keeps only the low 8 bits, so a char 0xE9 is decoded as byte 0xE9 of the
			// code page.
			byte[] buf = new byte[] {(byte)ch};
			ch = encoding.GetChars(buf)[0];
			destination.ProcessChar(ch);
		}
		public override void Flush(DestinationBase destination) {
		}
	}
	#endregion
	#region ChineseCharacterDecoder
	public class ChineseCharacterDecoder : CharacterDecoder {
		int charCount = 0;
		char[] chars = new char[2];
		public ChineseCharacterDecoder(int codePage) : base(codePage) {
		}
		public override void ProcessChar(DestinationBase destination, char ch) {
			// Values above 160 are treated as bytes of a two-byte sequence; a pair such as 0xB0,
			// 0xA1 is decoded together into one character.
			if (ch > 160) {
				chars[charCount] = ch;
				charCount++;
				if (charCount == 2) {
					Encoding encoding = Encoding;
					byte[] buf = new byte[] {(byte)chars[0], (byte)chars[1]};
					ch = encoding.GetChars(buf)[0];
					destination.ProcessChar(ch);
					charCount = 0;
				}
			}
			else {
				// If a lead byte is held and a low character arrives, the lead byte is passed on
				// undecoded before that character.
				if (charCount == 1)
					destination.ProcessChar(chars[0]);
				destination.ProcessChar(ch);
				charCount = 0;
			}
		}
		/// <summary>
		/// Emits a held lead byte without decoding it, so input ending mid-pair still reaches the
		/// destination.
		/// </summary>
		public override void Flush(DestinationBase destination) {
			if (charCount == 1)
				destination.ProcessChar(chars[0]);
			charCount = 0;
		}
	}
	#endregion
}
#endregion
