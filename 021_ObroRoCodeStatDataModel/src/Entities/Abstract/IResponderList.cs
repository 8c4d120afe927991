/*
 * Declares the COM-visible list of responder entities. Responders are reached by
 * ReferencingEntityId or by ResponderNumber. The list also lets callers create responders, copy
 * them in, delete them and test membership. CopyItems takes an IIncidentEntity for the copy and
 * returns a new IResponderList.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [ComVisible(true)]
    [Guid("1BE99752-7F4A-41DC-8F2B-646C531D354F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IResponderList : ITrackableCollection<IResponderEntity>
    {
        /// <summary>
        /// DispId -4 is the COM new-enumerator id. The new keyword hides the inherited non-generic
        /// GetEnumerator, so this declaration can carry that id.
        /// </summary>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// The default COM member (DispId 0) indexes by responder number, not by position.
        /// </summary>
        [DispId(0)]
        IResponderEntity this[ResponderNumber number] { get; }

        [DispId(1)]
        int Count { get; }

        IResponderEntity ById(ReferencingEntityId responderId);
        IResponderEntity ByNumber(ResponderNumber responderNumber);

        IResponderEntity CreateNew(ResponderNumber number);

        IResponderEntity AddCopy(IResponderEntity entity);
        /// <summary>
        /// This overload takes the number the copy gets in this list. The overload above takes no
        /// number.
        /// </summary>
        IResponderEntity AddCopy(IResponderEntity entity, ResponderNumber newNumber);

        void Delete(IResponderEntity responder);

        bool ContainsResponder(ResponderNumber key);

        IResponderList CopyItems(IIncidentEntity parentIncidentForCopy);
    }
}
