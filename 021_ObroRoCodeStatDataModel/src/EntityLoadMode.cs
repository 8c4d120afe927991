using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataModel
{
    /// <summary>
    /// Defines the <see cref = "IEntityWithLock" />-load modes. 
    /// </summary>
    /// <remarks>
    /// This enum must not have the Flags-Attribute!
    /// </remarks>
    [ ComVisible( true ) ]
    [ Guid( "FDEE1470-1147-4121-ACCA-6F46EDBE5807" ) ]
    public enum EntityLoadMode
    {
        /// <summary>Get the entity as writable with lock.</summary>
        WritableWithLock = 2,

        /// <summary>Get the entity as writable with lock, if the entity could be locked.
        ///  If the entity was already locked the entity will be returned read only without lock.
        /// </summary>
        /// <remarks>
        /// This load mode can only be used under very specific circumstances and after consulting with the Entity Data Model team.
        /// In an ideal situation this load mode is not used at all.
        /// </remarks>
        TryWritableWithLock = 1,

        /// <summary>Get the entity as readonly without lock.</summary>
        ReadOnlyWithoutLock = 0
    }
}
