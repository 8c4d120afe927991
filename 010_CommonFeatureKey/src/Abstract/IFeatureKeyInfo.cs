using System;
using System.Runtime.InteropServices;


namespace Common.FeatureKey.Abstract
{
	[Guid("11FC017D-8214-4A78-8EE1-D98AE1EC4167")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFeatureKeyInfo
	{
		// Check if a Trait is enabled
		bool IsEnabled(TraitTypeEnum traitTypeEnum);

		// Get the Limits based on a TraitTypeEnum
		int Limit(TraitTypeEnum traitTypeEnum);

		/// <summary>
		/// For a non-expiring or invalid key this is 1970-01-01, because the encoded day count is
		/// then 0.
		/// </summary>
		DateTime ExpirationDate { get; }
	}
}
