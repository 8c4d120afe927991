/*
 * Lists trend styles for the TrendStyle property; only SimpleBarGraph, with value 10, exists.
 */
using System;
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	[Guid("C11CA8D0-98B5-11D4-9C02-00C04F6B588C")]
	public enum TREND_STYLE
	{
		SimpleBarGraph = 10
	}
}
