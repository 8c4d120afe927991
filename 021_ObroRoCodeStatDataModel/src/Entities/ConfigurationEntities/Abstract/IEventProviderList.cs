/*
 * Declares the COM-visible tracked collection of event providers. Providers are reachable by
 * entity id, by position or by provider id string. The list also offers creation, copying in,
 * deletion and copying the whole list into another entity tree manager.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("1D65E097-B6FE-42B9-82A0-5C2CFC0CD202")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventProviderList : ITrackableCollection<IEventProviderEntity>
    {
        [DispId(-4)] // DISPID_NEWENUM
        new IEnumerator GetEnumerator();

        /// <summary>
        /// The default COM member indexes by provider id string. ByIndex is the positional access.
        /// </summary>
        [DispId(0)] // DISPID_VALUE
        IEventProviderEntity this[string providerId] { get; }

        [DispId(1)]
        int Count { get; }

        IEventProviderEntity ById(ReferencingEntityId entityId);

        IEventProviderEntity ByIndex(int index);

        IEventProviderEntity ByProviderId(string providerId);
        /// <summary>
        /// ContainsProvider takes the same provider id key as the indexer.
        /// </summary>
        bool ContainsProvider(string key);

        IEventProviderEntity GetExistingOrCreateNew(string providerId);
        IEventProviderEntity CreateNew(string providerId);

        IEventProviderEntity AddCopy(IEventProviderEntity entity);

        void Delete(IEventProviderEntity item);

        IEventProviderList CopyItems(IEntityTreeManager entityTreeManagerForCopy);
    }
}
