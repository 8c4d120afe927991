/*
 * Exposes an entity's revision as a raw byte array that COM clients can read and write, tagged
 * with the Revision entity-property category.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Abstract
{
    //COMVISIBLE : added for documentation purposes
    [Guid("BA5D73FA-E118-444C-B3B1-188E5F938624")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEntityWithRevision
    {
        [EntityProperty(EntityPropertyCategory.Revision)]
        Byte[] Revision { get; set; }
    }
}
