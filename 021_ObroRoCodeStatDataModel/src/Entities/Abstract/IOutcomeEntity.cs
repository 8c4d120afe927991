/*
 * Declares the COM contract for a case's outcome record. It holds the discharge performance
 * categories and the survival milestones from the emergency department through one year, each a
 * read-write enum tagged with a field label. Other values are reached through GetCustomField,
 * keyed by CustomOutcomeField. ParentCase is read-only, so CreateCopy is where a copy gets its
 * owning case.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("9C7FB3B9-EB2B-44B1-B228-AC2F55CDCAD6")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOutcomeEntity : IWritableEntity
    {
        IOutcomeEntity CreateCopy(ICaseEntity parentCaseForCopy);

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }

        [LabeledField(FieldLabel.OutcomeCPCAtDischarge)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        OutcomePerformanceCategory CPCAtDischarge { get; set; }

        [LabeledField(FieldLabel.OutcomeOPCAtDischarge)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        OutcomePerformanceCategory OPCAtDischarge { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.OutcomeSurvivedToOneYear)]
        OutcomeSurvivedToOneYear SurvivedToOneYear { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.OutcomeSurvivedToDischarge)]
        OutcomeSurvivedToDischarge SurvivedToDischarge { get; set; }

        [LabeledField(FieldLabel.OutcomeSurvivedToAdmission)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        OutcomeSurvivedToAdmission SurvivedToAdmission { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.OutcomeSurvivedToED)]
        OutcomeSurvivedToED SurvivedToED { get; set; }

        /// <summary>
        /// Returns the general ICustomFieldValue contract, not a typed value, for the custom
        /// outcome field identified by fieldId.
        /// </summary>
        ICustomFieldValue GetCustomField(CustomOutcomeField fieldId);
    }
}
