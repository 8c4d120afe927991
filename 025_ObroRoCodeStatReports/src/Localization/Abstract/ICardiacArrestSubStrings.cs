/*
 * Labels for a cardiac arrest data-flow report. It starts with population served, and most of the
 * other labels come in opposing pairs, such as witnessed or not, cardiac or non-cardiac etiology,
 * bystander CPR or none, and ROSC or none. Outcome and admission labels are inherited from
 * IOutcomeDataFlowStrings and IAdmitDataFlowStrings.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICardiacArrestSubStrings : IOutcomeDataFlowStrings, IAdmitDataFlowStrings
    {
        string PopulationServedLabel { get; }
        string ConfirmedCardiacArrestsLabel { get; }
        string ResuscitationsAttemptedLabel { get; }
        string ResuscitationsNotAttemptedLabel { get; }
        string NonCaridacEtiologyLabel { get; }
        string CaridacEtiologyLabel { get; }
        string ArrestNotWitnessedLabel { get; }
        string ArrestWitnessedBystanderLabel { get; }
        string ArrestWitnessedEMSLabel { get; }
        string InitialRhythmLabel { get; }
        string OtherInitialRhythmLabel { get; }
        string NoBystanderCPRLabel { get; }
        string BystanderCPRLabel { get; }
        string NeverAchivedROSCLabel { get; }
        string AnyROSCLabel { get; }
        string EffortsCeasedLabel { get; }
        string NumberOfCardiacArrestsLabel { get; }
        /// <summary>
        /// ICardiacMIDataFlowSubStrings also declares IncompleteDataLabel, so a class implementing
        /// both interfaces can satisfy both with a single property.
        /// </summary>
        string IncompleteDataLabel { get; }
    }
}
