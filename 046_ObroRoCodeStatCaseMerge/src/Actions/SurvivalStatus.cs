/*
 * Captures an outcome's four survival fields as a value object that can be compared, shown and
 * written back to another outcome entity. The constructor copies the fields and builds a
 * multi-line Label; equality and hashing use the four fields and ignore the label.
 * SurvivalStatusComparer compares two statuses field by field with GenericFieldComparer. It merges
 * the results through EntityHelper.MergeComparisonResults, so a preference for one side counts
 * only when no other field prefers the opposite side.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox;
using LocalizationExtensions = ObroRo.CSS.ToolBox.Localization.LocalizationExtensions;

namespace ObroRo.CodeStat.CaseMerge.Actions
{
    internal class SurvivalStatus : IEquatable<SurvivalStatus>
    {
        public SurvivalStatus(IOutcomeEntity outcomeEntity)
        {
            if (outcomeEntity == null)
                throw new ArgumentNullException("outcomeEntity");
            
            SurvivedToOneYear = outcomeEntity.SurvivedToOneYear;
            SurvivedToDischarge = outcomeEntity.SurvivedToDischarge;
            SurvivedToAdmission = outcomeEntity.SurvivedToAdmission;
            SurvivedToED = outcomeEntity.SurvivedToED;

            // The label is built once, here, so later changes to the entity do not reach it.
            Label = GetLabel(outcomeEntity);
        }

        private static string GetLabel(IOutcomeEntity outcomeEntity)
        {
            var str = new StringBuilder();

            // For SQL Server storage, the hospital disposition line replaces the admission and ED
            // lines. It is written first, into an empty builder, so no separator precedes it. The
            // discharge and one-year lines follow in either case.
            if (outcomeEntity.RepositorySession.StorageType == CaseStorageType.SqlServer)
            {
                var disposition = OutcomeHospitalDispositionHelper.GetHospitalDisposition(outcomeEntity);
                str.AppendFormat(LocalizableStrings.FieldLabelAndValueFormatString, 
                    LocalizableStrings.FieldLabelDisposition, OutcomeHospitalDispositionHelper.ToLocalizedString(disposition));
            }
            else
            {
                AppendLabel(str, outcomeEntity, ReflectionHelper.GetProperty(outcomeEntity, (IOutcomeEntity x) => x.SurvivedToAdmission), outcomeEntity.SurvivedToAdmission);
                // The ED value is localized with the admission value passed in, and the resulting
                // string is what gets appended.
                AppendLabel(str, outcomeEntity, ReflectionHelper.GetProperty(outcomeEntity, (IOutcomeEntity x) => x.SurvivedToED), 
                    outcomeEntity.SurvivedToED.ToLocalizedString(outcomeEntity.SurvivedToAdmission));
            }
            
            AppendLabel(str, outcomeEntity, ReflectionHelper.GetProperty(outcomeEntity, (IOutcomeEntity x) => x.SurvivedToDischarge), outcomeEntity.SurvivedToDischarge);
            AppendLabel(str, outcomeEntity, ReflectionHelper.GetProperty(outcomeEntity, (IOutcomeEntity x) => x.SurvivedToOneYear), outcomeEntity.SurvivedToOneYear);

            return str.ToString();
        }

        private static void AppendLabel<TValue>(StringBuilder str, IOutcomeEntity outcome, PropertyInfo property, TValue value)
        {
            // The default value, which for an enum is its 0 member, adds no line; an empty
            // localized string is skipped the same way.
            if (value.Equals(default(TValue)))
                return;

            string label = LocalizationExtensions.ToLocalizedStringAuto(value);

            if (string.IsNullOrEmpty(label))
                return;

            // Lines after the first are separated by a line break.
            if (str.Length > 0)
                str.AppendLine();

            // Each line pairs the label stored for the property in the repository, or else its
            // name, with the value's text.
            str.AppendFormat(LocalizableStrings.FieldLabelAndValueFormatString,
                             EntityHelper.ResolveFieldLabel(outcome.RepositorySession, property), label);
        }

        public OutcomeSurvivedToOneYear SurvivedToOneYear { get; private set; }

        public OutcomeSurvivedToDischarge SurvivedToDischarge { get; private set; }

        public OutcomeSurvivedToAdmission SurvivedToAdmission { get; private set; }

        public OutcomeSurvivedToED SurvivedToED { get; private set; }

        public string Label { get; private set; }

        /// <summary>
        /// Only the four survival fields are copied; Label is derived and has no counterpart on the
        /// entity.
        /// </summary>
        public void UpdateEntity(IOutcomeEntity outcomeEntity)
        {
            outcomeEntity.SurvivedToOneYear = SurvivedToOneYear;
            outcomeEntity.SurvivedToDischarge = SurvivedToDischarge;
            outcomeEntity.SurvivedToAdmission = SurvivedToAdmission;
            outcomeEntity.SurvivedToED = SurvivedToED;
        }


        public override string ToString()
        {
            return Label;
        }

        public bool Equals(SurvivalStatus other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return
                Equals(other.SurvivedToOneYear, SurvivedToOneYear) &&
                Equals(other.SurvivedToDischarge, SurvivedToDischarge) &&
                Equals(other.SurvivedToAdmission, SurvivedToAdmission) &&
                Equals(other.SurvivedToED, SurvivedToED);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // An exact type match is required, so an instance of a derived type never equals a
            // SurvivalStatus.
            if (obj.GetType() != typeof (SurvivalStatus)) return false;
            return ReferenceEquals(this, obj) || Equals((SurvivalStatus) obj);
        }

        public override int GetHashCode()
        {
            // The hash mixes the same four fields that Equals compares, and unchecked lets the
            // multiplications wrap on overflow.
            unchecked
            {
                int result = SurvivedToOneYear.GetHashCode();
                result = (result*397) ^ SurvivedToDischarge.GetHashCode();
                result = (result*397) ^ SurvivedToAdmission.GetHashCode();
                result = (result*397) ^ SurvivedToED.GetHashCode();
                return result;
            }
        }

        public static bool operator ==(SurvivalStatus left, SurvivalStatus right)
        {
            // The static object.Equals handles null on either side before calling the overridden
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(SurvivalStatus left, SurvivalStatus right)
        {
            return !Equals(left, right);
        }
    }

    internal static class SurvivalStatusComparer
    {
        public static ComparisonResult CompareFields(SurvivalStatus first, SurvivalStatus second)
        {
            var comparisonResults = new[]  
            {
                GenericFieldComparer.CompareFields(first.SurvivedToAdmission, second.SurvivedToAdmission), 
                GenericFieldComparer.CompareFields(first.SurvivedToED, second.SurvivedToED), 
                GenericFieldComparer.CompareFields(first.SurvivedToDischarge, second.SurvivedToDischarge),
                GenericFieldComparer.CompareFields(first.SurvivedToOneYear, second.SurvivedToOneYear ), 
            };

            // Common results are dropped and the rest made distinct before merging. For example,
            // Admission Common, ED SecondCasePrioritized, Discharge SecondCasePrioritized and
            // OneYear Common merge to SecondCasePrioritized, while one FirstCasePrioritized with
            // one SecondCasePrioritized gives Discrepant.
            var arrayResults = comparisonResults.Where(r => r != ComparisonResult.Common).Distinct().ToArray();

            return EntityHelper.MergeComparisonResults(arrayResults);
        }
    }
}
