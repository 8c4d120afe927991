using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// :self-link:`An object that can be changed and saved. <cscosdkentity>`
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("1ADB87DD-7432-4B6E-A97C-9EF8AF2EC1FC")]
    public interface ISdkEntity
    {
        /// <summary>
        /// :self-link:`Indicates that the entity has been changed. <cscosdkentity.IsChanged>`
        /// </summary>
        bool IsChanged { get; }

        /// <summary>
        /// :type:`The parent of this entity. <cscosdkentity.Parent>`
        /// </summary>
        [Browsable(false)]
        ISdkEntity Parent { get; }
        
        /// <summary>
        /// :self-link:`Indicates whether the user has permission to change the case data this entity belongs to.
        /// <cscosdkentity.IsWritable>`
        /// </summary>
        bool IsWritable { get; }
    }
}
