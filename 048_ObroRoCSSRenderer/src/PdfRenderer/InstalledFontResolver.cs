using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Fonts;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
	/// <summary>
	/// Gives PDFsharp the TrueType fonts installed on the machine (the Windows font folder, or
	/// /usr/share/fonts and its kin), by the family name each font file holds. PDFsharp 6 reads no
	/// system fonts outside Windows by itself. A family that is not installed (such as "MS Shell Dlg")
	/// is drawn with the first installed of the sans-serif fallbacks; a missing bold or italic face is
	/// simulated from the regular one.
	/// </summary>
	internal sealed class InstalledFontResolver : IFontResolver
	{
		private const int BoldStyle = 1;
		private const int ItalicStyle = 2;
		private static readonly string[] FallbackFamilies = { "Microsoft Sans Serif", "Arial", "Liberation Sans", "DejaVu Sans" };

		/// <summary>
		/// Font file paths (the face names handed to PDFsharp) by family name, then by style bits.
		/// </summary>
		private readonly Dictionary<string, Dictionary<int, string>> _families =
			new Dictionary<string, Dictionary<int, string>>(StringComparer.OrdinalIgnoreCase);

		public InstalledFontResolver()
		{
			var folders = new[]
			{
				Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
				"/usr/share/fonts",
				"/usr/local/share/fonts",
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/fonts")
			};
			foreach (var folder in folders.Where(f => f.Length > 0 && Directory.Exists(f)))
			{
				foreach (var file in Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					AddFont(file);
				}
			}
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			Dictionary<int, string> faces;
			if (!_families.TryGetValue(familyName, out faces))
			{
				var fallback = FallbackFamilies.FirstOrDefault(_families.ContainsKey) ?? _families.Keys.FirstOrDefault();
				if (fallback == null)
				{
					// No font at all: PDFsharp reports the missing font itself.
					return null;
				}
				faces = _families[fallback];
			}

			int style = (isBold ? BoldStyle : 0) | (isItalic ? ItalicStyle : 0);
			int faceStyle = faces.ContainsKey(style) ? style : faces.ContainsKey(0) ? 0 : faces.Keys.First();
			return new FontResolverInfo(faces[faceStyle],
				isBold && (faceStyle & BoldStyle) == 0,
				isItalic && (faceStyle & ItalicStyle) == 0);
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(faceName);
		}

		/// <summary>
		/// Reads the family name (name table, name ID 1) and the bold and italic bits (head table,
		/// macStyle) of one TrueType file. The first file found for a family and style is kept.
		/// </summary>
		private void AddFont(string file)
		{
			string family = null;
			int style;
			try
			{
				using (var reader = new BinaryReader(File.OpenRead(file)))
				{
					reader.BaseStream.Position = 4;
					int tableCount = ReadUInt16(reader);
					long nameTable = -1, headTable = -1;
					for (int i = 0; i < tableCount; i++)
					{
						reader.BaseStream.Position = 12 + 16 * i;
						var tag = Encoding.ASCII.GetString(reader.ReadBytes(4));
						reader.BaseStream.Position += 4;
						long offset = ReadUInt32(reader);
						if (tag == "name") nameTable = offset;
						if (tag == "head") headTable = offset;
					}
					if (nameTable < 0 || headTable < 0)
					{
						return;
					}

					reader.BaseStream.Position = headTable + 44;
					style = ReadUInt16(reader) & (BoldStyle | ItalicStyle);

					reader.BaseStream.Position = nameTable + 2;
					int recordCount = ReadUInt16(reader);
					long strings = nameTable + ReadUInt16(reader);
					int bestRank = 0;
					for (int i = 0; i < recordCount; i++)
					{
						reader.BaseStream.Position = nameTable + 6 + 12 * i;
						int platform = ReadUInt16(reader), encoding = ReadUInt16(reader), language = ReadUInt16(reader);
						int nameId = ReadUInt16(reader), length = ReadUInt16(reader), offset = ReadUInt16(reader);
						// Windows English names first, then other Windows names, then Macintosh Roman.
						int rank = platform == 3 ? (language == 0x409 ? 3 : 2) : platform == 1 && encoding == 0 ? 1 : 0;
						if (nameId != 1 || rank <= bestRank)
						{
							continue;
						}
						reader.BaseStream.Position = strings + offset;
						var bytes = reader.ReadBytes(length);
						family = platform == 3 ? Encoding.BigEndianUnicode.GetString(bytes) : Encoding.ASCII.GetString(bytes);
						bestRank = rank;
					}
				}
			}
			catch (IOException)
			{
				// A font file that can't be read is left out.
				return;
			}
			catch (UnauthorizedAccessException)
			{
				return;
			}

			if (string.IsNullOrEmpty(family))
			{
				return;
			}
			Dictionary<int, string> faces;
			if (!_families.TryGetValue(family, out faces))
			{
				_families[family] = faces = new Dictionary<int, string>();
			}
			if (!faces.ContainsKey(style))
			{
				faces[style] = file;
			}
		}

		private static int ReadUInt16(BinaryReader reader)
		{
			return (reader.ReadByte() << 8) | reader.ReadByte();
		}

		private static long ReadUInt32(BinaryReader reader)
		{
			return ((long)ReadUInt16(reader) << 16) | (long)ReadUInt16(reader);
		}
	}
}
