/*
 * Two extension helpers for ScalableSignalType. The first maps each type to its localized display
 * name; the second tests whether a Lead_Type belongs to a given signal type by delegating to the
 * matching lead predicate. Both treat Unknown as an empty or negative case and throw
 * ArgumentOutOfRangeException for any value not listed, such as an integer cast to the enum.
 */
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    public static class ScalableSignalTypeExtensions
    {
        public static string ToLocalizableString(this ScalableSignalType signalType)
        {
            switch (signalType)
            {
                case ScalableSignalType.Unknown:
                    // Unknown has no resource text, so it yields an empty string instead of
                    // throwing.
                    return string.Empty;
                case ScalableSignalType.Impedance:
                    return LocalizableCaseViewStrings.ScalableSignalTypeImpedance;
                case ScalableSignalType.ECG:
                    return LocalizableCaseViewStrings.ScalableSignalTypeECG;
                case ScalableSignalType.CO2:
                    return LocalizableCaseViewStrings.ScalableSignalTypeCO2;
                case ScalableSignalType.IP:
                    return LocalizableCaseViewStrings.ScalableSignalTypeIP;
                case ScalableSignalType.Depth:
                    return LocalizableCaseViewStrings.ScalableSignalTypeDepth;
                default:
                    // Only the six named members are accepted; any other value ends here.
                    throw new ArgumentOutOfRangeException("signalType");
            }
        }

        public static bool IsOfType(this Lead_Type lt, ScalableSignalType signalType)
        {
            switch (signalType)
            {
                case ScalableSignalType.Unknown:
                    // Unknown matches no lead, so false is returned without inspecting lt.
                    return false;
                case ScalableSignalType.Impedance:
                    return lt.IsImpedanceLead();
                case ScalableSignalType.ECG:
                    return lt.IsECGLead();
                case ScalableSignalType.CO2:
                    return lt.IsCO2Lead();
                case ScalableSignalType.IP:
                    return lt.IsIPLead();
                case ScalableSignalType.Depth:
                    // For example, Depth with any lead returns whatever IsDeptLead reports for
                    // that lead.
                    return lt.IsDeptLead();
                default:
                    // Same rule as ToLocalizableString: a value outside the listed cases throws
                    // instead of returning false.
                    throw new ArgumentOutOfRangeException("signalType");
            }
        }
    }
}
