/*
 * Ties each bit-backed trait to one byte of KeyData.TraitData and a mask within that byte;
 * FeatureKeyInfo looks a trait up here and tests TraitData[ByteOffset] & BitMask. The static
 * constructor builds the dictionary once before first use, and after that it is only read. Traits
 * with no entry, such as SpecialEncodedExpDate or EnableCPRAddInFeature, fall through to a zero
 * mask, and DeviceLp15 is redirected to DeviceLp12's entry by FeatureKeyInfo.
 */
using System.Collections.Generic;

using BitMask = Common.FeatureKey.FeatureKeyBitMask;

using TraitType = Common.FeatureKey.Abstract.TraitTypeEnum;


namespace Common.FeatureKey
{
    /// <summary>
    /// Pairs a byte index into the six trait bytes with a single-bit mask; its default value is
    /// offset 0 and mask 0.
    /// </summary>
    struct BitMaskDef
    {
        public byte BitMask;
        /// <summary>
        /// Must stay below six, the trait byte count, or the array read in FeatureKeyInfo throws.
        /// </summary>
        public short ByteOffset;
    }

    static class TraitEnum2BitMaskEnumMap
    {
        static TraitEnum2BitMaskEnumMap()
        {
			// Example: DeviceLp20 maps to byte 2 and mask 0x01, so a value of 0x11 at index 2
			// gives 0x11 & 0x01 = 1 and reads as on. Listing one trait twice makes the initializer
			// throw, which fails type initialization.
			BitMaskDictionary = new Dictionary<TraitType, BitMaskDef>
            {
				{ TraitType.AddOnLifenetCaseViewApp, 
					new BitMaskDef { BitMask = BitMask.Cb0AddonCaseviewapp, ByteOffset = 0 } },
				{ TraitType.Import, 
					new BitMaskDef { BitMask = BitMask.Cb0ImportEnabled, ByteOffset = 0 } },
				{ TraitType.ReportsSystem, 
					new BitMaskDef { BitMask = BitMask.Cb0RptSystem, ByteOffset = 0 } },
				{ TraitType.DeviceTrueCpr, 
					new BitMaskDef { BitMask = BitMask.Cb1DeviceTrueCpr, ByteOffset = 1 } },
				{ TraitType.DeviceLpCr2, 
					new BitMaskDef { BitMask = BitMask.Cb1DeviceLpCpr2, ByteOffset = 1 } },
				{ TraitType.DeviceLp12, 
					new BitMaskDef { BitMask = BitMask.Cb1DeviceLp12, ByteOffset = 1 } }, 
				{ TraitType.DeviceLp20, 
					new BitMaskDef { BitMask = BitMask.Cb2DeviceLp20, ByteOffset = 2 } }, 
				{ TraitType.DeviceLp500, 
					new BitMaskDef { BitMask = BitMask.Cb1DeviceLp500, ByteOffset = 1 } }, 
				{ TraitType.DeviceLpCrp, 
					new BitMaskDef { BitMask = BitMask.Cb5LpCrp, ByteOffset = 5 } }, 
				{ TraitType.DeviceLp1000, 
					new BitMaskDef { BitMask = BitMask.Cb2DeviceLp1000, ByteOffset = 2 } }, 
				{ TraitType.ExporterEvents, 
					new BitMaskDef { BitMask = BitMask.Cb3ExporterEvents, ByteOffset = 3 } }, 
				{ TraitType.ExporterResearchXmlExternal, 
					new BitMaskDef { BitMask = BitMask.Cb3ExporterLre, ByteOffset = 3 } }, 
				{ TraitType.ExporterResearchXmlInternal, 
					new BitMaskDef { BitMask = BitMask.Cb3ExporterLreInternal, ByteOffset = 3 } }, 
				{ TraitType.MiscCprFeedback, 
					new BitMaskDef { BitMask = BitMask.Cb1MiscCprFeedback, ByteOffset = 1 } }, 
				{ TraitType.SystemInHospital,
					new BitMaskDef { BitMask = BitMask.Cb4SysInHospital, ByteOffset = 4 } }, 
				{ TraitType.ExporterPDF, 
					new BitMaskDef { BitMask = BitMask.Cb3PdfExporterEnabled, ByteOffset = 3 } }, 
				{ TraitType.DisplayRecoilData, 
					new BitMaskDef { BitMask = BitMask.Cb1RecoilData, ByteOffset = 1 } }, 
				{ TraitType.Sdk, 
					new BitMaskDef { BitMask = BitMask.Cb0SdkEnabled, ByteOffset = 0 } }, 
				{ TraitType.ImpedanceViewing, 
					new BitMaskDef { BitMask = BitMask.Cb0ImpedanceViewEnabled, ByteOffset = 0 } }, 
				{ TraitType.SdkCprReports, 
					new BitMaskDef { BitMask = BitMask.Cb0SdkCprReportsEnabled, ByteOffset = 0 } }, 
				{ TraitType.SdkCprStatistics, 
					new BitMaskDef { BitMask = BitMask.Cb0SdkCprStatisticEnabled, ByteOffset = 0 } }, 
				{ TraitType.SdkExtended, 
					new BitMaskDef { BitMask = BitMask.Cb0SdkExtended, ByteOffset = 0 } }, 
            };
        }

		private static readonly Dictionary<TraitType, BitMaskDef> BitMaskDictionary;

		public static BitMaskDef GetBitMaskDef(TraitType trait)
        {
            // A trait with no key bit gets an empty mask, so it reads as off.
            BitMaskDef bitMaskDef;
            // On a missing key, TryGetValue leaves the out value at its default, so the in-range
            // offset 0 is read and masked with 0.
            BitMaskDictionary.TryGetValue(trait, out bitMaskDef);
            return bitMaskDef;
        }
    }
}
