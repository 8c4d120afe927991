using System;

using Common.FeatureKey.Abstract;


namespace Common.FeatureKey
{
	/// <summary>
	/// Read-only view over one parsed KeyData; every answer comes from state fixed at parse time.
	/// </summary>
	public class FeatureKeyInfo : IFeatureKeyInfo
	{
		#region Fields

		private readonly KeyData _keyData;

		#endregion


		#region Constructors

		internal FeatureKeyInfo(KeyData keyData)
		{
			_keyData = keyData;
		}

		#endregion


		#region Properties

		public DateTime ExpirationDate
		{
			// Adds the encoded day count to 1970-01-01 as OLE days. Example: limit 18262 gives
			// 2020-01-01.
			get { return DateTime.FromOADate(new DateTime(1970, 1, 1).ToOADate() + Limit(TraitTypeEnum.SpecialEncodedExpDate)); }
		}

		#endregion


		#region Implementation of IFeatureKeyInfo

		/// <summary>
		///   Check if a Trait is enabled
		/// </summary>
		/// <param name="traitTypeEnum">TraitTypeEnum</param>
		/// <returns>true/false</returns>
		public bool IsEnabled(TraitTypeEnum traitTypeEnum)
		{
			// Special and derived traits are handled first because they have no bit in the map.
			switch (traitTypeEnum)
			{
					// Special Cases
				case TraitTypeEnum.SpecialIsExpiringKey:
					return _keyData.IsExpiring;
				case TraitTypeEnum.SpecialIsKeyValid:
					return _keyData.IsValid;
				case TraitTypeEnum.SpecialIsKeyExpired:
					return _keyData.IsExpired;
				case TraitTypeEnum.Exporters:
				case TraitTypeEnum.AllowTechnicalSupport:
					// Exporters and support access are on exactly when the SDK bit is off,
					// including for invalid keys whose bits are cleared.
					return !IsEnabled(TraitTypeEnum.Sdk);
				case TraitTypeEnum.DeviceTrueCpr:
				case TraitTypeEnum.DeviceLp12:
				case TraitTypeEnum.DeviceLp20:
				case TraitTypeEnum.DeviceLpCrp:
				case TraitTypeEnum.DeviceLp1000:
				case TraitTypeEnum.DeviceLp15:
					return EnabledDeviceRelated(traitTypeEnum);
				default:
					return IsEnabledInternal(traitTypeEnum);
			}
		}

		/// <summary>
		/// Get the Limits based on a TraitTypeEnum
		/// </summary>
		/// <param name="traitTypeEnum">TraitTypeEnum</param>
		/// <returns>limit value</returns>
		public int Limit(TraitTypeEnum traitTypeEnum)
		{
			// Every trait except SpecialEncodedExpDate has limit 0.
			int limit = 0;

			switch (traitTypeEnum)
			{
				case TraitTypeEnum.SpecialEncodedExpDate:
					limit = LimitKeyRelated(traitTypeEnum);
					break;
			}

			return limit;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets if the trait is enabled without checking the limits.
		/// </summary>
		/// <param name="traitTypeEnum">Trait type key to get</param>
		/// <returns>True(if trait is enabled) False(if trait is disabled)</returns>
		private bool IsEnabledInternal(TraitTypeEnum traitTypeEnum)
		{
			BitMaskDef bitMaskDef = TraitEnum2BitMaskEnumMap.GetBitMaskDef(traitTypeEnum);
				 // An unmapped trait gets mask 0, so this is false, and offset 0 always lies
				 // inside the six trait bytes.
				 return ((_keyData.TraitData[bitMaskDef.ByteOffset] & bitMaskDef.BitMask) != 0);
	}

		/// <summary>
		/// Return the traits enabled status associated to device traits
		/// </summary>
		/// <param name="traitTypeEnum">Trait type</param>
		/// <returns>true(device is enabled) / false (device is disabled)</returns>
		private bool EnabledDeviceRelated(TraitTypeEnum traitTypeEnum)
		{
			switch (traitTypeEnum)
			{
				// DeviceLp15 shares the LP12 bit.
				case TraitTypeEnum.DeviceLp12:
				case TraitTypeEnum.DeviceLp15:
					return IsEnabledInternal(TraitTypeEnum.DeviceLp12) ;
				default:
					return IsEnabledInternal(traitTypeEnum);
			}
		}

		/// <summary>
		/// Gets trait value from the specified key data based on its type
		/// </summary>
		/// <param name="traitTypeEnum">Type of trait to get</param>
		private int LimitKeyRelated(TraitTypeEnum traitTypeEnum)
		{
			int limit = 0;

			switch (traitTypeEnum)
			{
				case TraitTypeEnum.SpecialEncodedExpDate:
					if (_keyData.IsExpiring)
					{
						// Bit 15 only flags an expiring key; the low 15 bits are the day count
						// since 1970-01-01.
						limit = _keyData.ShipDay & 0x7FFF /*clear the bit for expiring license */;
					}
					break;
			}
			return limit;
		}


		#endregion

	}
}
