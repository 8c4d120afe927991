/*
 * A COM-creatable entry point that passes the serial number and key to KeyData.Parse and wraps the
 * result in a FeatureKeyInfo, so callers query traits only through IFeatureKeyInfo.
 */
using System;
using System.Runtime.InteropServices;

using Common.FeatureKey.Abstract;


namespace Common.FeatureKey
{
	[Guid("68A0DA15-E7F4-4A8E-A042-1CCB32982FC3")]
	[ProgId("RS10v1CmnFeatureKey.FeatureKeyParser")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class FeatureKeyParser : IFeatureKeyParser
	{
		#region Implementation of IFeatureKeyParser

		/// <summary>
		/// Parser for key
		/// </summary>
		/// <param name="serialNumber">Serial Number</param>
		/// <param name="featureKey">Feature Key</param>
		/// <returns>IFeatureKeyInfo</returns>
		public IFeatureKeyInfo Parse(string serialNumber, string featureKey)
		{
			// A bad key still yields an object, with its bit-backed traits reading as off.
			var result = new FeatureKeyInfo(KeyData.Parse(serialNumber, featureKey));

			return result;
		}

		#endregion
	}
}
