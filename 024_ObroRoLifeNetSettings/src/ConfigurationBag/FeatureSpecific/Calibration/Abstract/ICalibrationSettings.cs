/*
 * Collection of calibration entries keyed by resolution string. It supports creating entries, COM
 * enumeration, a count, and lookup by separate horizontal and vertical resolution values.
 */
using System;
using System.Collections.Generic;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract
{
    [ComVisible(true)]
    [Guid("53459EE4-C05E-4AF0-A443-23BB60FB4452")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICalibrationSettings : ISettingsBag
    {
        ICalibrationSetting CreateNew(string resolution);

        /// <summary>
        /// DispId -4 marks GetInumerator as the COM enumerator under that name; the interface does
        /// not extend IEnumerable.
        /// </summary>
        [DispId(-4)]
        System.Collections.IEnumerator GetInumerator();

        [DispId(1)]
        int Count
        {
            get;
        }

        [DispId(0)]
        ICalibrationSetting this[string resolution]
        {
            get;
        }

        /// <summary>
        /// Numeric alternative to the string indexer, taking horizontal and vertical resolution as
        /// two ints.
        /// </summary>
        ICalibrationSetting GetCalibrationSetting(int horizRes, int vertRes);
    }
}
