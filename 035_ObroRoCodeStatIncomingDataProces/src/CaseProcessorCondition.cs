/*
 * Matches a case origin and an optional highest origin version. A null maximum or a null version
 * skips the version test, and with maximum 3.2.7, version 3.2.8 fails.
 */
using System;

namespace ObroRo.CodeStat.IncomingDataProcessor
{
    internal class CaseProcessorCondition
    {
        private readonly CaseOrigin _origin;
        private readonly Version _maxOriginVersion;

        public CaseProcessorCondition(CaseOrigin origin, Version maxOriginVersion = null)
        {
            _origin = origin;
            _maxOriginVersion = maxOriginVersion;
        }

        public bool IsMet(CaseOrigin origin, Version originVersion)
        {
            return _origin == origin && (_maxOriginVersion == null || originVersion == null || originVersion <= _maxOriginVersion);
        }
    }
}
