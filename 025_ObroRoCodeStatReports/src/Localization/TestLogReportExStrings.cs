/*
 * Extends the base test-log label set with the extra labels for diagnostic, power, temperature,
 * shock, on-time, discharge and battery fields, and exposes them through ITestLogReportExStrings.
 * The constructor reads each label once from the LocalizableStrings resource accessors and stores
 * it in a property with a private setter. An instance therefore keeps the text that was current
 * when it was built. Create a new instance to pick up different resource values.
 */
using System.Resources;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    class TestLogReportExStrings : TestLogReportStrings, ITestLogReportExStrings
    {
        /// <summary>
        /// Internal, so instances come only from inside this assembly. Every property below is
        /// assigned here and nowhere else.
        /// </summary>
        internal TestLogReportExStrings() 
        {
            DiagnosticLogLabel = LocalizableStrings.DiagnosticLogLabel;
            ReadyLabel = LocalizableStrings.ReadyLabel;
            PowerVoltageLabel = LocalizableStrings.PowerVoltageLabel;
            DeviceTemperatureLabel = LocalizableStrings.DeviceTemperatureLabel;
            CumulativeShocksLabel = LocalizableStrings.CumulativeShocksLabel;
            CumulativeOnTimeLabel = LocalizableStrings.CumulativeOnTimeLabel;
            DischargeCounterLabel = LocalizableStrings.DischargeCounterLabel;
            BatteryInstalationLabel =LocalizableStrings.BatteryInstalationLabel;
            BatteryStatusLabel = LocalizableStrings.BatteryStatusLabel;
            BatteryMinutesUsedLabel = LocalizableStrings.BatteryMinutesUsedLabel;
            BatteryRechargeRateLabel = LocalizableStrings.BatteryRechargeRateLabel;
        }

        /// <summary>
        /// Each property below is read-only to callers and keeps the value the constructor gave it.
        /// </summary>
        public string DiagnosticLogLabel
        {
            get;
            private set;
        }

        public string ReadyLabel
        {
            get;
            private set;
        }

        public string PowerVoltageLabel
        {
            get;
            private set;
        }

        public string DeviceTemperatureLabel
        {
            get;
            private set;
        }

        public string CumulativeShocksLabel
        {
            get;
            private set;
        }

        public string CumulativeOnTimeLabel
        {
            get;
            private set;
        }

        public string DischargeCounterLabel
        {
            get;
            private set;
        }

        public string BatteryInstalationLabel
        {
            get;
            private set;
        }

        public string BatteryStatusLabel
        {
            get;
            private set;
        }

        public string BatteryMinutesUsedLabel
        {
            get;
            private set;
        }

        public string BatteryRechargeRateLabel
        {
            get;
            private set;
        }
    }
}
