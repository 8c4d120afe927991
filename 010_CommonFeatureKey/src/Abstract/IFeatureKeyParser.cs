/*
 * A COM-visible contract that turns a serial number and a feature key string into queryable trait
 * information.
 */
using System;
using System.Runtime.InteropServices;


namespace Common.FeatureKey.Abstract
{
	[Guid("E92CA65F-1FE2-4C3C-BCEF-9FA366AF9981")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFeatureKeyParser
	{
		IFeatureKeyInfo Parse(string serialNumber, string featureKey);
	}
}
