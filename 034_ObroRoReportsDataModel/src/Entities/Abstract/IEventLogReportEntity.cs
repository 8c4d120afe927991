/*
 * Read-only contract for one row of an event log report: when the event happened, what it was,
 * which device recorded it, a set of vital-sign readings held as strings, a note and provider, and
 * flags for column visibility and event kind. Every member is get-only, so consumers read values
 * and never set them.
 */
using System;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IEventLogReportEntity
    {
        /// <summary>
        /// Gets the case start(incident time).
        /// </summary>
        TimeSpan? ElapsedTime { get; }

        string ElapsedTimeString { get; }

        /// <summary>
        /// Gets the case start(CPU time).
        /// </summary>
        DateTime RealTime { get; }

        string RealTimeString { get; }

        string Description { get; }

        string DeviceId { get; }

        string DeviceType { get; }

        string HeartRate { get; }

        string SpO2 { get; }

        string SpCO { get; }

        string SpMet { get; }

        string EtCO2 { get; }

        string NIBP { get; }

        string P1 { get; }

        string P2 { get; }

        string T1 { get; }

        string T2 { get; }

        string Note { get; }

        string ProviderId { get; }

        bool IsNotesVisible { get; }

        bool IsProviderIdVisible { get; }

        bool IsBiphasicShockEvent { get; }

        bool IsRosettaAnalysisEvent { get; }

        bool IsEventDisabled { get; }
    }
}
