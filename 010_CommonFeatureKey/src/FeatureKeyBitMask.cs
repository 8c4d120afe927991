/*
 * Single-bit masks for the six trait bytes of a feature key. The digit after Cb is the byte index
 * each mask is paired with in TraitEnum2BitMaskEnumMap, and one value, such as 0x10, means
 * different traits in different bytes.
 */
namespace Common.FeatureKey
{
	internal  static class FeatureKeyBitMask
	{
		/// <summary>
		/// KeyData.SetExpiredTraitData clears several of these bits using its own literal values,
		/// so a change here must be mirrored there.
		/// </summary>
		public const byte  Cb0ImportEnabled            = 0x01;
		public const byte  Cb0AddonCaseviewapp         = 0x02;
		public const byte  Cb0RptSystem                = 0x04;
		public const byte  Cb0SdkCprReportsEnabled     = 0x08;
		public const byte  Cb0SdkCprStatisticEnabled   = 0x10;
		public const byte  Cb0SdkEnabled               = 0x20;
		public const byte  Cb0ImpedanceViewEnabled     = 0x40;
		public const byte  Cb0SdkExtended              = 0x80;

		public const byte  Cb1DeviceLpCpr2             = 0x20;
		public const byte  Cb1RecoilData               = 0x40;
		public const byte  Cb1DeviceTrueCpr            = 0x80;
		public const byte  Cb1DeviceLp12               = 0x10;
		public const byte  Cb1MiscCprFeedback          = 0x08;
		public const byte  Cb1DeviceLp500              = 0x04;
		public const byte  Cb2DeviceLp1000             = 0x10;

		public const byte  Cb3ExporterEvents           = 0x80;
		public const byte  Cb3ExporterLre              = 0x40;
		public const byte  Cb3ExporterLreInternal      = 0x20;
		public const byte  Cb3PdfExporterEnabled       = 0x04;
		public const byte  Cb4SysInHospital            = 0x01;

		public const byte  Cb2DeviceLp20               = 0x01;  
		public const byte  Cb5LpCrp                    = 0x10;
	}
}
