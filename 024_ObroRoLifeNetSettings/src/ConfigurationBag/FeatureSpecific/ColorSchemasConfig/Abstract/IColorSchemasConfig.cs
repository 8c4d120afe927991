/*
 * Assigns an integer value to each display element, from ECG, CO2 and SpO2 traces to
 * accelerometer, impedance and pulse markers. IFeatureSpecificSettings holds two instances, one
 * for display and one for print. The interface is IUnknown-only, so callers bind early.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3190A001-ACC8-4822-90D8-6B4AC9F88AAF")]
    public interface IColorSchemasConfig : ISettingsBag
    {
        /// <summary>
        /// Count is read-write here, like the element values around it.
        /// </summary>
        int ECG { get; set; }
        int Count { get; set; }
        int Rhythms { get; set; }
        int Impedance { get; set; }
        int ImpedanceAlarm { get; set; }
        int CO2 { get; set; }
        int CO2Alarm { get; set; }
        int SpO2 { get; set; }
        int SpO2Alarm { get; set; }
        /// <summary>
        /// Accelerometer values come in arrow and bar forms plus three compression styles: toolbar,
        /// star and ribbon.
        /// </summary>
        int ArrowAccelerometer { get; set; }
        int BarAccelerometer { get; set; }
        int CompToolbarAccelerometer { get; set; }
        int CompStarAccelerometer { get; set; }
        int CompRibbonAccelerometer { get; set; }
        /// <summary>
        /// Impedance repeats the arrow and three compression styles, each split into chest and
        /// abdomen, with no bar form.
        /// </summary>
        int ArrowImpedanceChest { get; set; }
        int ArrowImpedanceAbdomen { get; set; }
        int CompToolbarImpedanceChest { get; set; }
        int CompToolbarImpedanceAbdomen { get; set; }
        int CompStarImpedanceChest { get; set; }
        int CompStarImpedanceAbdomen { get; set; }
        int CompRibbonImpedanceChest { get; set; }
        int CompRibbonImpedanceAbdomen { get; set; }
        /// <summary>
        /// CO2 has a bar plus arrows for EtCO2, RR and breath detection, while SpO2 has only a bar,
        /// and pulse and perfusion have only arrows.
        /// </summary>
        int BarCO2 { get; set; }
        int ArrowsEtCO2 { get; set; }
        int ArrowsRRCO2 { get; set; }
        int ArrowsBreathDetectionCO2 { get; set; }

        int BarSpO2 { get; set; }

        int ArrowsPulse { get; set; }

        int ArrowsPerfusion { get; set; }

        /// <summary>
        /// Marker entries follow, every one named with a Mark suffix, through PulseLowMark.
        /// </summary>
        int CompressionMark { get; set; }
        int ThoraxMark { get; set; }
        int ToolbarMark { get; set; }
        int AbdomenMark { get; set; }
        int ChestMark { get; set; }
        int BurstMark { get; set; }
        int OORMark { get; set; }
        int OffMark { get; set; }
        int QualityMark { get; set; }
        int ImpedanceMark { get; set; }
        int CO2ZeroMark { get; set; }
        int CO2BreathDetectionMark { get; set; }
        int SpO2Mark { get; set; }

        int PerfusionLowMark { get; set; }
        int PulseOverrangeMark { get; set; }
        int PulseLowMark { get; set; }
    }
}
