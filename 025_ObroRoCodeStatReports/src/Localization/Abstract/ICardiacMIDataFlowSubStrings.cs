/*
 * Labels for an MI data-flow report, with admission and outcome labels inherited.
 * NonCardiacEtiology and NoIntervention lack the Label suffix that the other members use.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICardiacMIDataFlowSubStrings : IAdmitDataFlowStrings, IOutcomeDataFlowStrings
    {
        string PopulationServedLabel { get; }
        string NumberOfMICasesLabel { get; }
        string IncompleteDataLabel { get; }
        string TreatedAsMILabel { get; }
        string STElevationLabel { get; }
        string NoSTElevationLabel { get; }
        string OtherCardiacEtiologyLabel { get; }
        string ConfirmedMILabel { get; }
        string NonCardiacEtiology { get; }
        string NoIntervention { get; }
        string OtherInterventionLabel { get; }
    }
}
