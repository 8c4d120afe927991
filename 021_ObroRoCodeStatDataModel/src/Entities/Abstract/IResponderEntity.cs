/*
 * Declares the COM contract for one responder in an incident. It holds a read-only responder
 * number, the parent incident, and three settable strings for vehicle, responder type and status
 * at dispatch. Each string is bound to a selection-item category and tied to a data-entry field
 * definition. The number and the parent have no setters, so the two CreateCopy overloads are how a
 * copy gets an incident and, through the second overload, a different number.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using System;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("492FBB06-788D-47E5-B9F9-9C3BAC74239F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IResponderEntity : IWritableEntity, IEntityWithId
    {
        IResponderEntity CreateCopy(IIncidentEntity parentIncidentForCopy);

        IResponderEntity CreateCopy(IIncidentEntity parentIncidentForCopy,
                                         ResponderNumber newNumber);

        [EntityProperty(EntityPropertyCategory.Primary)]
        ResponderNumber ResponderNumber { get; }

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IIncidentEntity ParentIncident { get; }

        /// <summary>
        /// Of the three strings, only Vehicle is bound with AllowAnyValues. ResponderType and
        /// StatusAtDispatch use AllowOnlyValuesFromSelectionItemList.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.ResponseVehicle)]
        [BoundToSelectionItemList(typeof (ISelectionItemEntity), SelectionItemCategory.Vehicle,
            Utils.Attributes.AllowedValues.AllowAnyValues)]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This method gets entities from another table in the database. " +
                            "If we wished we could do a COM call for these results.")]
        string Vehicle { get; set; }

        /// <summary>
        /// The CA1024 suppressions on these three properties only silence a code-analysis rule and
        /// have no effect at runtime.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.ResponderType)]
        [BoundToSelectionItemList(typeof (ISelectionItemEntity), SelectionItemCategory.ResponderType,
            Utils.Attributes.AllowedValues.AllowOnlyValuesFromSelectionItemList)]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This method gets entities from another table in the database. " +
                            "If we wished we could do a COM call for these results.")]
        string ResponderType { get; set; }

        /// <summary>
        /// The attributes here are listed in a different order from the other two properties. This
        /// has no effect, because attributes are looked up by type, not by position.
        /// </summary>
        [HasFieldDefinition(DataEntryField.StatusAtDispatch)]
        [BoundToSelectionItemList(typeof (ISelectionItemEntity), SelectionItemCategory.StatusAtDispatch,
            Utils.Attributes.AllowedValues.AllowOnlyValuesFromSelectionItemList)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This method gets entities from another table in the database. " +
                            "If we wished we could do a COM call for these results.")]
        string StatusAtDispatch { get; set; }
    }
}
