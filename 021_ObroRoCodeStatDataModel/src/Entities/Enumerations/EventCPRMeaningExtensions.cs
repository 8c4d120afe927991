/*
 * Extension methods for EventCPRMeaning that give a display string, an alias looked up in a cached
 * map, the matching interop CprEventType, the opposite meaning of a start/stop pair, and whether a
 * meaning opens or closes a period. The alias map is built once, on the first GetAlias call, and
 * then shared by all threads. The switch-based methods differ on values they do not list:
 * ToLocalizedString returns a fallback text, while the others throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.CprAnalysis;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class EventCPRMeaningExtensions
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Volatile, so a thread checking the field without the lock sees the map only after it has
        /// been fully assigned.
        /// </summary>
        private static volatile IDictionary<EventCPRMeaning, string> _cprMeaningToAliasMap;

        public static string ToLocalizedString(this EventCPRMeaning cprMeaning)
        {
            switch (cprMeaning)
            {
                case EventCPRMeaning.ROSC: return LocalizableEventRelatedStrings.EventCPRMeaningROSC;
                case EventCPRMeaning.EndROSC: return LocalizableEventRelatedStrings.EventCPRMeaningEndROSC;
                case EventCPRMeaning.Start: return LocalizableEventRelatedStrings.EventCPRMeaningStart;
                case EventCPRMeaning.Stop: return LocalizableEventRelatedStrings.EventCPRMeaningStop;
                case EventCPRMeaning.CPRPeriodStart: return LocalizableEventRelatedStrings.EventCPRMeaningCPRPeriodStart;
                case EventCPRMeaning.CPRPeriodStop: return LocalizableEventRelatedStrings.EventCPRMeaningCPRPeriodStop;
                case EventCPRMeaning.InitialRhythm: return LocalizableEventRelatedStrings.EventCPRMeaningUSIR;
                case EventCPRMeaning.None:
                case EventCPRMeaning.Disabled:
                case EventCPRMeaning.PowerOn:
                case EventCPRMeaning.Shock:
                // These meanings have no display text and give an empty string; any meaning not
                // listed gets the "unexpected value" text rather than an exception.
                case EventCPRMeaning.UserEnteredShock: return string.Empty;
                default: return LocalizableEventRelatedStrings.EventValueUnexpected;
            }
        }

        public static string GetAlias(this EventCPRMeaning cprMeaning)
        {
            // Double-checked locking: the first test skips the lock once the map exists, and the
            // second test inside the lock stops two threads that both saw null from building it
            // twice.
            if (_cprMeaningToAliasMap == null)
            {
                lock (SyncRoot)
                {
                    if (_cprMeaningToAliasMap == null) { _cprMeaningToAliasMap = EnumParser.BuildAliasMap<EventCPRMeaning>(); }
                }
            }

            string alias;
            if (_cprMeaningToAliasMap.TryGetValue(cprMeaning, out alias))
            {
                return alias;
            }

            // Meanings with no entry in the alias map give an empty string, not null.
            return string.Empty;
        }

        public static CprEventType ToCPREventType(this EventCPRMeaning cprMeaning)
        {
            switch (cprMeaning)
            {
                case EventCPRMeaning.None:
                case EventCPRMeaning.Disabled:
                case EventCPRMeaning.PowerOn:
                case EventCPRMeaning.InitialRhythm:
                // These five meanings all map to the null/deleted CPR event type; UserEnteredShock
                // has a type of its own further down.
                case EventCPRMeaning.Shock: return CprEventType.CPR_EVENT_NULL_DELETED;
                case EventCPRMeaning.ROSC: return CprEventType.CPR_EVENT_ROSC_START;
                case EventCPRMeaning.EndROSC: return CprEventType.CPR_EVENT_ROSC_END;
                case EventCPRMeaning.Start: return CprEventType.CPR_EVENT_START_CPR;
                case EventCPRMeaning.Stop: return CprEventType.CPR_EVENT_STOP_CPR;
                case EventCPRMeaning.CPRPeriodStart: return CprEventType.CPR_EVENT_USER_CPR_ON;
                case EventCPRMeaning.CPRPeriodStop: return CprEventType.CPR_EVENT_USER_CPR_OFF;
                case EventCPRMeaning.UserEnteredShock: return CprEventType.CPR_EVENT_USER_ENTERED_SHOCK;
                // Meanings not listed above, such as CompressionsAdjustPadPosition, have no CPR
                // event type and throw.
                default: throw new ArgumentOutOfRangeException("cprMeaning");
            }
        }

        public static EventCPRMeaning GetComplementaryMeaning(this EventCPRMeaning meaning)
        {
            switch (meaning)
            {
                case EventCPRMeaning.None:
                case EventCPRMeaning.Disabled:
                case EventCPRMeaning.PowerOn:
                case EventCPRMeaning.InitialRhythm:
                case EventCPRMeaning.Shock:
                case EventCPRMeaning.UserEnteredShock:
                case EventCPRMeaning.CompressionsAdjustPadPosition:
                case EventCPRMeaning.ShockRemovePadsFromVictim:
                case EventCPRMeaning.ShockContinueCPRWhilePlacingPads:
                case EventCPRMeaning.CompressionsPushHarderFaster:
                case EventCPRMeaning.CompressionsPositionNotOptimal:
                // Meanings that are not part of a start/stop pair have no partner and give None.
                case EventCPRMeaning.CompressionsRateOptimal: return EventCPRMeaning.None;
                // The three pairs map both ways, so applying the method twice returns the input:
                // ROSC gives EndROSC, and EndROSC gives ROSC again.
                case EventCPRMeaning.ROSC: return EventCPRMeaning.EndROSC;
                case EventCPRMeaning.EndROSC: return EventCPRMeaning.ROSC;
                case EventCPRMeaning.Start: return EventCPRMeaning.Stop;
                case EventCPRMeaning.Stop: return EventCPRMeaning.Start;
                case EventCPRMeaning.CPRPeriodStart: return EventCPRMeaning.CPRPeriodStop;
                case EventCPRMeaning.CPRPeriodStop: return EventCPRMeaning.CPRPeriodStart;
                // Only values outside every listed case reach this line.
                default: throw new ArgumentOutOfRangeException("meaning");
            }
        }

        /// <summary>
        /// True for ROSC, Start and CPRPeriodStart. The compression and shock advice meanings are
        /// not listed, so they throw here, even though GetComplementaryMeaning accepts them.
        /// </summary>
        public static bool IsPeriodStart(this EventCPRMeaning meaning)
        {
            switch (meaning)
            {
                case EventCPRMeaning.None:
                case EventCPRMeaning.Disabled:
                case EventCPRMeaning.EndROSC:
                case EventCPRMeaning.Stop:
                case EventCPRMeaning.CPRPeriodStop:
                case EventCPRMeaning.PowerOn:
                case EventCPRMeaning.InitialRhythm:
                case EventCPRMeaning.Shock:
                case EventCPRMeaning.UserEnteredShock: return false;
                case EventCPRMeaning.ROSC:
                case EventCPRMeaning.Start:
                case EventCPRMeaning.CPRPeriodStart: return true;
                default: throw new ArgumentOutOfRangeException("meaning");
            }
        }

        /// <summary>
        /// Mirrors IsPeriodStart: true for EndROSC, Stop and CPRPeriodStop, false for the other
        /// listed meanings, and unlisted meanings throw.
        /// </summary>
        public static bool IsPeriodStop(this EventCPRMeaning meaning)
        {
            switch (meaning)
            {
                case EventCPRMeaning.None:
                case EventCPRMeaning.Disabled:
                case EventCPRMeaning.ROSC:
                case EventCPRMeaning.Start:
                case EventCPRMeaning.CPRPeriodStart:
                case EventCPRMeaning.PowerOn:
                case EventCPRMeaning.InitialRhythm:
                case EventCPRMeaning.Shock:
                case EventCPRMeaning.UserEnteredShock: return false;
                case EventCPRMeaning.EndROSC:
                case EventCPRMeaning.Stop:
                case EventCPRMeaning.CPRPeriodStop: return true;
                default: throw new ArgumentOutOfRangeException("meaning");
            }
        }
    }
}
