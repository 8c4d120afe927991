/*
 * Gives an entity a settable EntityId and two ways to assign it: from an integer persistent
 * database id, the kind LoadCase takes, or by generating a new one.
 */
namespace ObroRo.CodeStatDataModel.Abstract
{
    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Utils.Attributes;
    using ObroRo.CodeStatDataModel.Entities.Structures;

    //COMVISIBLE : added for documentation purposes
    [Guid("1BCC6B57-AF1D-45EB-BB28-04C5CC3D0406")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEntityWithId
    {
        [EntityProperty(EntityPropertyCategory.EntityId)]
        EntityId Id { get; set; }

        void SetPersistentId(int persistentId);

        void GenerateNewId();
    }
}
