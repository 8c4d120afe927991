using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.IncomingDataProcessor.DataCorrection;
using ObroRo.CodeStat.IncomingDataProcessor.DataCorrection.Lp20ImpedanceCorrector;

namespace ObroRo.CodeStat.IncomingDataProcessor
{
    /// <summary>
    /// Runs the correctors that match a case's origin and origin version.
    /// </summary>
    public static class IncomingDataProcessor
    {
        /// <summary>
        /// Processes a case that just came into the system from a data source.
        /// </summary>
        /// <param name="caseEntity">Case to process.</param>
        /// <param name="origin">The origin or the case, i.e. where it came from.</param>
        /// <param name="originVersion">The version of the system the case was created in. This parameter allows us to decide
        /// whether or not to run the processor depending on the known bug and need to fix that data.</param>
        public static void ProcessCase(ICaseEntity caseEntity,
                                       CaseOrigin origin,
                                       Version originVersion = null)
        {
            var caseProcessors = GetCaseProcessors(origin, originVersion);

            if(caseProcessors.Length > 0)
            {
                foreach(var processor in caseProcessors)
                    processor.ProcessCase(caseEntity);
            }
        }

        /// <summary>
        /// Processes a collection of cases that are found in an external database. Each case must be saved before the next one is loaded, to prevent application locks in ReMLDB.
        /// </summary>
        /// <param name="caseLoaders">The collection of case loaders that the processor want to process.</param>
        /// <param name="origin">Case data source.</param>
        /// <param name="originVersion">Software version of the system where the data came from.</param>
        public static void ProcessCases(IEnumerable<Func<ICaseEntity>> caseLoaders,
                                        CaseOrigin origin,
                                        Version originVersion)
        {
            // With no matching processors no loader is called, so no case is loaded or saved.
            var caseProcessors = GetCaseProcessors(origin, originVersion);
            if (caseProcessors.Length == 0)
                return;

            foreach (var loadCase in caseLoaders)
            {
                // Each case is saved and disposed before the next loader runs, so only one case is
                // open at a time.
                using (var caseEntity = loadCase())
                {
                    foreach(var processor in caseProcessors)
                        processor.ProcessCase(caseEntity);

                    caseEntity.RepositorySession.CaseDataAccessor.SaveCase(caseEntity, false);
                }
            }
        }

        private static ICaseProcessor[] GetCaseProcessors(CaseOrigin origin, Version originVersion)
        {
            // New processor instances are created on every call, in the order of
            // CaseProcessorInfos.
            return CaseProcessorInfos
                    .Where(x => x.IsAnyConditionMet(origin, originVersion))
                    .Select(x => x.CreateProcessor())
                    .ToArray();
        }

        /// <summary>
        /// Array order is run order for every case. All entries match External;
        /// Lp11BandwidthCorrector also has a condition for OutdatedDatabase with version 10.1.0.4.
        /// </summary>
        private static readonly CaseProcessorInfo[] CaseProcessorInfos = {
            new CaseProcessorInfo(typeof(DprPropertiesCorrector), new CaseProcessorCondition(CaseOrigin.External)),
            new CaseProcessorInfo(typeof(CDACResultsCorrector), new CaseProcessorCondition(CaseOrigin.External)),
            new CaseProcessorInfo(typeof(ImpedanceSampleRateCorrector), new CaseProcessorCondition(CaseOrigin.External)),
            new CaseProcessorInfo(typeof(ImpedanceScaleCorrector), new CaseProcessorCondition(CaseOrigin.External)),
            new CaseProcessorInfo(typeof(CaseImpedanceReconstructor), new CaseProcessorCondition(CaseOrigin.External)),
            new CaseProcessorInfo(typeof(Lp11BandwidthCorrector), 
                new CaseProcessorCondition(CaseOrigin.External),
                new CaseProcessorCondition(CaseOrigin.OutdatedDatabase, new Version(10, 1, 0, 4))),
            new CaseProcessorInfo(typeof(CaseReportsProcessor), new CaseProcessorCondition(CaseOrigin.External)),
            new CaseProcessorInfo(typeof(DataEntryCorrector), new CaseProcessorCondition(CaseOrigin.External))
        };
    }
}
