/*
 * Gives every entity access to the repository session it belongs to, from which the case data and
 * configuration accessors are reached.
 */
namespace ObroRo.CodeStatDataModel.Abstract
{
    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Utils.Attributes;
    using ObroRo.CodeStatDataModel.Entities.Structures;

    //COMVISIBLE : added for documentation purposes
    [Guid("6A10184F-66E6-4AC8-9E33-7E93D404BF71")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEntity
    {
        [EntityProperty(EntityPropertyCategory.Repository)]
        IRepositorySession RepositorySession { get; }
    }
}
