/*
 * Defines COM-visible structs and enums that mirror Win32 and System.Drawing definitions, letting
 * COM clients pass font, unit, alignment, smoothing and mapping-mode values to the renderer. Each
 * carries a fixed Guid, which gives it a stable COM identity.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CSS.Renderer.ComTypes
{
	[ComVisible(true),
	 Guid("9D83FE90-38D7-4709-9065-679C99AB8901"),
	 StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public struct Logfont
	{
		public int LfHeight;
		public int LfWidth;
		public int LfEscapement;
		public int LfOrientation;
		public int LfWeight;
		public byte LfItalic;
		public byte LfUnderline;
		public byte LfStrikeOut;
		public byte LfCharSet;
		public byte LfOutPrecision;
		public byte LfClipPrecision;
		public byte LfQuality;
		public byte LfPitchAndFamily;

		/// <summary>
		/// ByValTStr with SizeConst 32 and the Unicode charset gives the fixed 32-wide-char
		/// LOGFONTW face-name buffer; longer names are truncated to fit along with the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string LfFaceName;
	}

	[ComVisible(true),
	 Guid("0518E0A9-08AD-48B1-A948-8D34D63917B9")]
	public enum ComGraphicsUnit
	{
		World = 0,
		Display = 1,
		Pixel = 2,
		Point = 3,
		Inch = 4,
		Document = 5,
		Millimeter = 6
	}

	[ComVisible(true),
	 Guid("11523737-5440-4383-9664-BDD71DB86A49")]
	public enum StringAlignment
	{
		/// <summary>
		/// GdiObjectsFactory casts these values straight to System.Drawing.StringAlignment, so they
		/// must stay equal to it.
		/// </summary>
		Near = 0,
		Center = 1,
		Far = 2,
	}

	[ComVisible(true),
	 Guid("538A846D-CB4C-4E31-B50A-641B28EF97D9")]
	public enum SmoothingMode
	{
		Default = 0,
		HighSpeed = 1,
		HighQuality = 2,
		None = 3,
		AntiAlias = 4,
		Invalid = 5
	}


	[ComVisible(true),
	 Guid("BC832FE2-8562-4715-88F3-0E418AD7BB3C")]
	public enum MappingModes
	{
		Text = 1,
		Lometric = 2,
		Himetric = 3,
		Loenglish = 4,
		Hienglish = 5,
		Twips = 6,
		Isotropic = 7,
		Anisotropic = 8,
		Point = 9
	}
}
