/*
 * Goes through the Utstein and ManualAuto reports of LP20 device records and runs impedance
 * waveform reconstruction on each device episode that has neither the "/IGI" nor the "/XIGI"
 * marker. It then stamps the episode with "/IGI" if reconstruction reported success, or "/XIGI" if
 * not. Because of these markers, running the case through again skips episodes already handled.
 * Each episode reference is disposed when its report is done.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection.Lp20ImpedanceCorrector
{
    /// <summary>
    /// Corects missing part of impedance waveform in 10.1 and higher LP20 PDOs
    /// </summary>
    internal class CaseImpedanceReconstructor : ICaseProcessor
    {
        #region ICaseProcessor implementation

        /// <summary>
        /// Corrects PDOs
        /// </summary>
        public void ProcessCase(ICaseEntity caseEntity)
        {
            var caseReports = caseEntity.DevicePatientRecords
                .Where(dpr => dpr.DeviceModel == DeviceModel.LP20)
                .SelectMany(dpr => dpr.Reports)
                .Where(r => r.Type == ReportType.Utstein || r.Type == ReportType.ManualAuto);

            foreach (var reportEntity in caseReports)
            {
                using (var deviceEpisodeRef = reportEntity.CreateDeviceEpisodeReference())
                {
                    // Both markers are checked, so an episode whose earlier attempt failed is not
                    // tried again.
                    if (!ConverterInfo.IsPDOAlreadyCorrected(deviceEpisodeRef.Value, "/IGI") &&
                        !ConverterInfo.IsPDOAlreadyCorrected(deviceEpisodeRef.Value, "/XIGI")
                    )
                    {
                        CorrectDeviceEpisode(deviceEpisodeRef);
                    }
                }
            }
        }

        #endregion

        private static void CorrectDeviceEpisode(CodeStatDataModel.Utils.ReferenceManager.COMAdapters.IDeviceEpisodeReference deviceEpisode)
        {
            var reconstructed = ImpedanceReconstructor.ReconstructWaveform(deviceEpisode.Value.Report());

            // A failed attempt is still recorded, with "/XIGI", so the check above skips this
            // episode next time.
            ConverterInfo.MarkPDOAsCorrected(deviceEpisode.Value, reconstructed ? "/IGI" : "/XIGI");

            // The episode is flagged as changed even when reconstruction failed, because the new
            // marker has still been written to it.
            deviceEpisode.MarkAsChanged();
        }
    }
}
