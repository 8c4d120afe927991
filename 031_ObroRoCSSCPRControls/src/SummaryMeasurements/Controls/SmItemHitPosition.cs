/*
 * Undefined is the enum's zero value, so a default SmItemHitPosition reads as Undefined.
 */
namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
    internal enum SmItemHitPosition {
        Undefined,
        ValueEdit,
    }
}
