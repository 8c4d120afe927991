/*
 * One calibration entry: a read-only Resolution string that identifies it and an editable integer
 * CalFactor. Unlike its ICalibrationSettings container, it has no Save of its own.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract
{
    [ComVisible(true)]
    [Guid("D104D748-FEC4-4E03-BA65-22D77155BB0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICalibrationSetting
    {
        string Resolution { get; }
        int CalFactor { get; set; }
    }
}
