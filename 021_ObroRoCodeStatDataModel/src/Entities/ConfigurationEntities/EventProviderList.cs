using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    /// Providers keyed by ProviderId and compared case-insensitively, so "ab" and "AB" are one key.
    /// Lookups trim the key first, matching the trimmed IDs the entities store.
    /// </summary>
    [Guid("8BA3FA34-974C-4308-A607-0741332453E7")]
    [ProgId(Interface.ComProgIdPrefix + "EventProviderList")]
    [ComDefaultInterface(typeof(IEventProviderList))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class EventProviderList : TrackableKeyedEntityList<string, IEventProviderEntity>, IEventProviderList
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public EventProviderList(IEntityTreeManager entityTreeManager)
            : base(entityTreeManager,
            (IEventProviderEntity provider) => provider.ProviderId,
            StringComparer.InvariantCultureIgnoreCase)
        { }

        /// <summary>
        /// Constructor To Create Entity From Existing Data
        /// </summary>
        public EventProviderList(IEntityTreeManager entityTreeManager, System.Data.IDataReader dataReader) : this(entityTreeManager)
        {
            if (dataReader == null) { throw new ArgumentNullException("dataReader"); }

            // Rows read from storage are added without marking the list changed.
            while (dataReader.Read())
            { ForceAddWithoutMarkingAsChanged(new EventProviderEntity(EntityTreeManager, dataReader)); }
        }

        System.Collections.IEnumerator IEventProviderList.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEventProviderEntity ById(Structures.ReferencingEntityId eventProviderId)
        {
            // Returns null when no provider has that ID.
            return this.FirstOrDefault(entity => entity.Id == eventProviderId);
        }

        public IEventProviderEntity ByIndex(int indexToFind)
        {
            // The index follows enumeration order. Single throws InvalidOperationException when
            // the index is negative or past the end.
            return this.Select((provider, index) => new { provider, index }).Single(pair => pair.index == indexToFind).provider;
        }

        public IEventProviderEntity ByProviderId(string providerId)
        {
            IEventProviderEntity provider;

            // provider stays null when the key is absent, so a null return means not found.
            // providerId must not be null, since it is trimmed first.
            TryGetValue(providerId.Trim(), out provider);

            return provider;
        }

        public bool ContainsProvider(string key)
        {
            return ContainsKey(key.Trim());
        }

        /// <summary>
        /// Retrieves an existing provider or creates a new one if it can't find one
        /// </summary>
        /// <param name="providerId">Unique ID of the provider</param>
        /// <returns>IEventProviderEntity</returns>
        public IEventProviderEntity GetExistingOrCreateNew(string providerId)
        {
            providerId = providerId.Trim();

            return ByProviderId(providerId) ?? CreateNew(providerId);
        }

        /// <summary>
        /// Creates a new provider instance and adds it to the list
        /// </summary>
        /// <param name="providerId">Unique ID of the provider</param>
        /// <returns>IEventProviderEntity</returns>
        public IEventProviderEntity CreateNew(string providerId)
        {
            var newProvider = new EventProviderEntity(EntityTreeManager, providerId.Trim());
            newProvider.MarkAsDirty();

            return Add(newProvider);
        }

        /// <summary>
        /// Method adds an event provider to this list from an existing event provider
        /// </summary>
        /// <param name="entity">Event provider to use as the base</param>
        public IEventProviderEntity AddCopy(IEventProviderEntity entity)
        {
            return Add(entity.CreateCopy(EntityTreeManager));
        }

        /// <summary>
        /// copy method
        /// </summary>
        public IEventProviderList CopyItems(IEntityTreeManager entityTreeManagerForCopy)
        {
            var copy = new EventProviderList(entityTreeManagerForCopy);

            // Each item is rebuilt as a new entity under the new tree manager, so the copy holds
            // none of this list's entities.
            copy.AddRange(this.Select(item => item.CreateCopy(entityTreeManagerForCopy)));

            return copy;
        }
    }
}
