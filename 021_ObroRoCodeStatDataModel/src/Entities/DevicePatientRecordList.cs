using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Exposed to COM under this ProgId and Guid. ClassInterfaceType.None means COM clients see
    /// only IDevicePatientRecordList. Changing the Guid or ProgId breaks existing registrations.
    /// </summary>
    [ComVisible(true), ProgId("RS10v1CsDataModel.DevicePatientRecordList"),
    Guid("E50A38D8-FDB0-4141-BC05-BFBB8F18ABB3"), ClassInterface(ClassInterfaceType.None),
    ComDefaultInterface(typeof(IDevicePatientRecordList))]
    public class DevicePatientRecordList : TrackableEntityList<IDevicePatientRecordEntity>,IDevicePatientRecordList
    {
        #region Fields

        private readonly ICaseEntity _parentCase;

        #endregion

        #region Constructors and Destructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePatientRecordList"/> class.
        /// </summary>
        /// <param name="parentCase">The parent case.</param>
        public DevicePatientRecordList(ICaseEntity parentCase):base(parentCase.EntityTreeManager)
        {
            // The base constructor takes parentCase's tree manager, so the list belongs to the
            // same entity tree as its case.
            _parentCase = parentCase;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePatientRecordList"/> class.
        /// </summary>
        /// <param name="parentCase">The parent case.</param>
        /// <param name="dataReader">The data reader.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public DevicePatientRecordList(ICaseEntity parentCase, IDataReader dataReader) : this(parentCase)
        {
            if(dataReader==null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // One record per row. Loaded rows are added without being marked as changed, so
            // loading alone does not show up as an edit.
            while(dataReader.Read())
            {
                ForceAddWithoutMarkingAsChanged(new DevicePatientRecordEntity(parentCase, dataReader));
            }

            // Records are ordered by PowerOnAdjustedTime only here and in Sort(); CreateNew and
            // AddCopy append without re-sorting.
            Sort();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets value indicating the parent case.
        /// </summary>
        /// <value>
        /// The parent case.
        /// </value>
        public ICaseEntity ParentCase
        {
            get { return _parentCase; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets device patient record entity with specified identifier.
        /// </summary>
        /// <param name="devicePatientRecordId">The device patient record identifier.</param>
        /// <returns>device patient entity if found; otherwise null</returns>
        public IDevicePatientRecordEntity ById(ReferencingEntityId devicePatientRecordId)
        {
            // The first record with a matching id, or null when none matches.
            return this.FirstOrDefault(entity => entity.Id == devicePatientRecordId);
        }

        /// <summary>
        /// When implemented, creates a new, empty entity and appends it to the collection.
        /// </summary>
        /// <returns>Newly created entity.</returns>
        public IDevicePatientRecordEntity CreateNew()
        {
            var entity = new DevicePatientRecordEntity(_parentCase);
            // Marked dirty so the new, still empty record counts as a change.
            entity.MarkAsDirty();

            return Add(entity);
        }

        /// <summary>
        /// Instantiates copy of the specified item and appends it to the collection.
        /// </summary>
        /// <param name="entity">Item to be copied.</param>
        /// <returns>Newly created copy of the item.</returns>
        public IDevicePatientRecordEntity AddCopy(IDevicePatientRecordEntity entity)
        {
            return Add(entity.CreateCopy(_parentCase));
        }

        /// <summary>
        /// Sorts list.
        /// </summary>
        public void Sort()
        {
            // Ascending by power-on adjusted time, earliest first.
            Sort((left, right) => left.PowerOnAdjustedTime.CompareTo(right.PowerOnAdjustedTime));
        }

        /// <summary>
        /// Copies all items from <see cref="DevicePatientRecordList"/>.
        /// </summary>
        /// <param name="parentCaseForCopy">The parent case for copy.</param>
        /// <returns>
        /// Copy of <see cref="DevicePatientRecordList"/>.
        /// </returns>
        public IDevicePatientRecordList CopyItems(ICaseEntity parentCaseForCopy)
        {
            // The new list belongs to parentCaseForCopy, and every item is copied for that case
            // rather than shared.
            var result = new DevicePatientRecordList(parentCaseForCopy);
            result.AddRange(this.Select(item => item.CreateCopy(parentCaseForCopy)));

            return result;
        }

        /// <summary>
        /// Called when item is deleted. Any additional actions can be done at this point. Default implementation does nothing.
        /// </summary>
        /// <param name="item">Item.</param>
        protected override void OnItemDeleted(IDevicePatientRecordEntity item)
        {
            // Deleting a record with a non-empty id also erases every event in its parent case
            // that refers to that record.
            if(!item.Id.IsEmpty())
            {
                item.ParentCase.Events.Erase(e => e.DevicePatientRecordId == item.Id);
            }
        }
       
        #endregion

        #region IDevicePatientRecordList Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator IDevicePatientRecordList.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

    }
}
