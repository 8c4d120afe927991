/*
 * Pairs a custom field definition with its string value for COM clients; only the value is
 * settable, while the definition is read-only.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    [Guid("A3E1F409-8203-43FF-B471-79D28C533B5B")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICustomFieldValue {

        ICustomFieldDefinitionEntity FieldDefinition { get; }

        String Value { get; set; }

    }

}
