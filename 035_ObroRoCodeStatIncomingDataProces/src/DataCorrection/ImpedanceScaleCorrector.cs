/*
 * Rescales the impedance waveform of every report's device episode by a divisor chosen from the
 * device model. It then tags the episode with the impedance-scale mark so it is not scaled twice.
 * Episodes that are already marked are left alone, as are those produced by an LP12-to-DevObj
 * converter of version 3.2.7 or later and those from devices of any other model.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class ImpedanceScaleCorrector : ICaseProcessor
    {
        /// <summary>
        /// This is the LP12-to-DevObj converter version from which episodes count as already
        /// corrected.
        /// </summary>
        private static readonly Version NewLP12ToDevObjVersion = new Version(3, 2, 7);
        private const int ImpedanceLeadId = 246;


        public void ProcessCase(ICaseEntity caseEntity)
        {
            foreach (var report in caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports))
            {
                using (var deviceEpisode = report.CreateDeviceEpisodeReference())
                {
                    CorrectDeviceEpisode(deviceEpisode);
                }
            }
        }


        private static void CorrectDeviceEpisode(IDeviceEpisodeReference deviceEpisode)
        {
            if (ConverterInfo.IsPDOAlreadyCorrected(deviceEpisode.Value, NewLP12ToDevObjVersion, ConverterInfo.ImpedanceScaleCorrectedMark))
            {
                return;
            }

            double scaleFactor;
            switch (DeviceModelHelper.GetDeviceModel(deviceEpisode.Value.Device()))
            {
                case DeviceModel.LPCR:
                case DeviceModel.LPCRP:
                case DeviceModel.LP1000:
                    scaleFactor = 1.9985358711566616d;
                    break;
                case DeviceModel.LP20:
                    scaleFactor = 2d;
                    break;
                case DeviceModel.LP1000V2:
                    scaleFactor = 1.599337748344371d;
                    break;
                case DeviceModel.LP500:
                    scaleFactor = 1.177142857142857d;
                    break;
                // Unlisted models return before the mark is added, so their episodes stay
                // unmarked.
                default:
                    return;
            }

            ScaleImpedance(deviceEpisode.Value, scaleFactor);

            ConverterInfo.MarkPDOAsCorrected(deviceEpisode.Value, ConverterInfo.ImpedanceScaleCorrectedMark);
            deviceEpisode.MarkAsChanged();
        }

        private static void ScaleImpedance(IDeviceEpisode deviceEpisode, double scaleFactor)
        {
            foreach (IWaveform waveform in deviceEpisode.Report().Waveforms())
            {
                if (waveform.LeadID == ImpedanceLeadId) 
                {
                    // This divides and rounds with Math.Round's default round-to-even mode. 200
                    // with factor 2 gives 100, and 101 gives 50, since 50.5 rounds to even.
                    waveform.CountsPerUnit = (int) Math.Round(waveform.CountsPerUnit/scaleFactor);
                }
            }
        }
    }
}
