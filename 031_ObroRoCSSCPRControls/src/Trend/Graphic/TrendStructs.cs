/*
 * Plain value structs for the trend graphic: a vertical scale range, a numbered and shaded period
 * given by a device-time start and a duration, and one sample holding a low and a high value at a
 * single device time.
 */
using System;

using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.Trend.Graphic
{
	internal struct TrendScale
	{
		public double MinValue;
		public double MaxValue;

		public TrendScale(double minValue, double maxValue)
		{
			MinValue = minValue;
			MaxValue = maxValue;
		}
	}

	internal struct TrendPeriod
	{
		public DateTime StartDeviceTime;
		public TimeSpan Duration;
		public int Number;
		public CPRViewPeriodShading PeriodShading;

		public TrendPeriod(DateTime startDeviceTime, TimeSpan duration, int number, CPRViewPeriodShading periodShading)
		{
			StartDeviceTime = startDeviceTime;
			Duration = duration;
			Number = number;
			PeriodShading = periodShading;
		}
	}

	internal struct TrendValue
	{
		public DateTime DeviceTime;
		/// <summary>
		/// Low and high are stored separately so a sample can carry a range, and the constructor
		/// does not check their order.
		/// </summary>
		public double ValueLow;
		public double ValueHigh;

		public TrendValue(DateTime deviceTime, double valueLow, double valueHigh)
		{
			DeviceTime = deviceTime;
			ValueLow = valueLow;
			ValueHigh = valueHigh;
		}
	}
}
