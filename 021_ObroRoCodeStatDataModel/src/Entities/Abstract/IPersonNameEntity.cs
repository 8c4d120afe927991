/*
 * Declares the COM contract for a person's last, first and middle name, each a labeled read-write
 * string. Unlike the other entities here, its parent is typed as the general IWritableEntity, so
 * the type allows any writable entity as owner, and IPatientEntity.Name is one such use.
 */
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("F6421FBC-D525-4DED-9C19-57EB630B2C90")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersonNameEntity : IWritableEntity
    {
        IPersonNameEntity CreateCopy(IWritableEntity parent);

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IWritableEntity ParentEntity { get; }

        [LabeledField(FieldLabel.PersonNameLast)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        string LastName { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.PersonNameFirst)]
        string FirstName { get; set; }

        [LabeledField(FieldLabel.PersonNameMiddle)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        string MiddleName { get; set; }
    }
}
