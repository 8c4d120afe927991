/*
 * Extends the test log labels with a diagnostic log and device readings. These include power
 * voltage, temperature, cumulative shocks and on-time, a discharge counter, and battery
 * installation, status, usage and recharge labels.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ITestLogReportExStrings : ITestLogReportStrings
    {
        string DiagnosticLogLabel { get; }
        string ReadyLabel { get; }
        string PowerVoltageLabel { get; }
        string DeviceTemperatureLabel { get; }
        string CumulativeShocksLabel { get; }
        string CumulativeOnTimeLabel { get; }
        string DischargeCounterLabel { get; }
        string BatteryInstalationLabel { get; }
        string BatteryStatusLabel { get; }
        string BatteryMinutesUsedLabel { get; }
        string BatteryRechargeRateLabel { get; }
    }
}
