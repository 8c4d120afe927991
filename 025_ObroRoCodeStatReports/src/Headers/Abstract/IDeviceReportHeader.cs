/*
 * Device report header that joins the case fields and the device data fields. It adds power-on,
 * speed and size, ECG filter and frequency entries, where one FrequencyLabel serves both
 * PaddlesFrequency and ECGFrequency.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    internal interface IDeviceReportHeader : ICaseReportHeaderBase, IDeviceDataHeader, IHeader
    {
        string PowerOnLabel { get; }
        string PowerOn { get; }
        string SpeedSizeLabel { get; }
        string SpeedSize { get; }
        string EcgFilterName { get; }
        string EcgFilterLabel { get; }
        string FrequencyLabel { get; }
        string PaddlesFrequency { get; }
        string ECGFrequency { get; }
    }
}
