using System;
using System.Runtime.InteropServices;


namespace Common.FeatureKey.Abstract
{
	/// <summary>
	/// This enum is exposed to COM, so the numeric values are part of the contract: never renumber
	/// or reuse them.
	/// </summary>
	[Guid("1CCB69D6-351D-4A84-94FE-CAB78AFD4D99")]
	[ComVisible(true)]
	public enum TraitTypeEnum
	{
		DeviceTrueCpr	= 1,
		DeviceLp12    	= 2,
		DeviceLp500		= 3,
		DeviceLp20    	= 4,
		DeviceLpCrp		= 5,
		DeviceLp1000	= 6,
		DeviceLp15      = 7,
		/// <summary>
		/// DeviceLp15 has no bit of its own and reads the DeviceLp12 bit.
		/// </summary>
		DeviceLpCr2		= 8,

		ReportsSystem							= 256, // ub0RptSystem
		Import									= 257, // ub0Import
		ExporterEvents							= 512, // ub3ExporterEvents
		ExporterResearchXmlInternal				= 513, // ub3ExporterLreInternal
		ExporterResearchXmlExternal				= 514, // ub3ExporterLEx ternal
		ExporterPDF								= 515, // ub3PDFExporter
		SystemInHospital						= 768, // ub4SysInHospital
		MiscCprFeedback							= 1024, // uw0MiscCPRFeedback
		AddOnLifenetCaseViewApp					= 1280, // ub0AddonCaseviewapp
		Sdk										= 1281, // ub0SDKEnabled
		SdkCprReports							= 1282, // ub0SDKCPRReportsEnabled
		SdkCprStatistics						= 1283, // ub0SDKCPRStatisticEnabled
		SdkExtended								= 1284, // ub0SDKExtended
		ImpedanceViewing						= 1285, // ub0ImpedanceVEnabled
		/// <summary>
		/// Exporters and AllowTechnicalSupport are computed as the inverse of Sdk and have no entry
		/// in the bit map.
		/// </summary>
		Exporters								= 1286, // uw3Exporters - read-only - Equal to not Sdk
		AllowTechnicalSupport					= 1287, // uw0AllowTechnicalSupport - read-only - Not stored in FeatureKey - Equal to not Sdk

		/// <summary>
		/// Special values report parser state or the encoded expiry day, not key bits.
		/// </summary>
		SpecialIsKeyExpired						= 1536,
		SpecialIsKeyValid						= 1537,
		SpecialIsExpiringKey					= 1538,
		SpecialEncodedExpDate					= 1539,
		DisplayRecoilData						= 1540, // uw1DisplayRecoilData
		EnableCPRAddInFeature					= 1541, // no key bit: never on
		/// <summary>
		/// Values out of sequence are valid; lookups go by value, never by position.
		/// </summary>
		Events									= 1590, // no key bit: never on
		SdkCPRFullRecoilTrueCprStatistics		= 1591, // no key bit: never on
		CaseRealtimeStorage						= 1542, // no key bit: never on
		EditResusReports						= 1543, // no key bit: never on
		ViewCPRSettings							= 1544, // no key bit: never on
		ENABLE_TRUECPR_SYSALIO_VIEWING			= 1545, // no key bit: never on

	}
}
