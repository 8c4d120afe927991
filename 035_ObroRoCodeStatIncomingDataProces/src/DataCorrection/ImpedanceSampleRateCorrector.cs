/*
 * Impedance correction is handed to ImpedanceSampleRateCorrectorCore, with a new core instance
 * created for every case passed in.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class ImpedanceSampleRateCorrector : ICaseProcessor
    {
        /// <summary>
        /// Corrects impedance waveforms
        /// </summary>
        public void ProcessCase(ICaseEntity caseEntity)
        {
            new ImpedanceSampleRateCorrectorCore().CorrectCase(caseEntity);
        }
    }

}
