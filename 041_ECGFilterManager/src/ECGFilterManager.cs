/*
 * Adapts data-model case entities and interop Lifenet objects to the ECGFilterLib interfaces.
 * ComCollectionBase keeps a List that each wrapper collection fills in its constructor, and
 * exposes it through Count, a 1-based indexer and an enumerator. The collections take a snapshot
 * of their source when they are built. FilterAnnotationsWrapper.Add and AddBySampleNumber create
 * the item in the source first and then append its wrapper, so the list stays in step. The element
 * wrappers read through to the wrapped object on each access, and every setter shown throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.ECGFilterLib;

namespace ECGFilterManager
{
    /// <summary>
    /// Internal helper class for ComCollection-like behavior of ListCollection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class ComCollectionBase<T>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ComCollectionBase()
        {
            // The list is created here because the base constructor runs before a derived
            // constructor body, so derived constructors can AddRange into it right away.
            ItemCollection = new List<T>();
        }

        /// <summary>
        /// List that contains all elements.
        /// </summary>
        protected List<T> ItemCollection { get; private set; }

        /// <summary>
        /// The number of elements.
        /// </summary>
        public int Count
        {
            // Counts the snapshot list rather than the wrapped source, so items added to the
            // source directly after construction are not counted.
            get { return ItemCollection.Count; }
        }

        /// <summary>
        /// The indexer to get elements by number (1-based).
        /// </summary>
        /// <param name="index">1-based index.</param>
        /// <returns>Element of type T.</returns>
        public T this[int index]
        {
            // Converts the 1-based index to List's 0-based one: with Count 3, this[3] returns
            // ItemCollection[2], and this[0] or this[4] makes List throw
            // ArgumentOutOfRangeException.
            get { return ItemCollection[index - 1]; }
        }

        /// <summary>
        /// see <see cref="IEnumerable.GetEnumerator"></see>
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // This is a non-generic enumerator over the list in insertion order, so callers of
            // this method get elements typed as object.
            return ItemCollection.GetEnumerator();
        }
    }
}

namespace ECGFilterManager.Wrappers
{
    #region UserAnnotationWrapper

    /// <summary>
    /// UserAnnotations implementation.
    /// </summary>
    internal class UserAnnotationsWrapper : ComCollectionBase<IUserAnnotation>, IUserAnnotations
    {
        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="UserAnnotationsWrapper"/> class.
        /// </summary>
        /// <param name="reportEntity"></param>
        internal UserAnnotationsWrapper(IReportEntity reportEntity)
        {
            // Annotations are read from the case reached through the patient record, not from the
            // report entity itself.
            ICaseEntity caseEntity = reportEntity.ParentDevicePatientRecord.ParentCase;
            // Only annotation-text events are kept, in the case's event order, and each one is
            // wrapped without copying its data.
            ItemCollection.AddRange(caseEntity.Events.Where(e => e.Type == ObroRo.Interop.LifenetInterfaceDefs.EventType.eIEAnnotationText)
                .Select(e => new UserAnnotationWrapper(e)));
        }

        #endregion
    }

    /// <summary>
    /// UserAnnotation implementation.
    /// </summary>
    internal class UserAnnotationWrapper : IUserAnnotation
    {
        #region Data

        /// <summary>
        /// The case event is read again on every property access.
        /// </summary>
        private readonly ICaseEventEntity _target;

        #endregion

        #region CTORs

        internal UserAnnotationWrapper(ICaseEventEntity target)
        {
            _target = target;
        }

        #endregion

        #region IUserAnnotation Members

        /// <summary>
        /// DateTime
        /// </summary>
        /// <value></value>
        public DateTime DateTime
        {
            get
            {
                var deviceTime = _target.DeviceTime;
                // When there is no device time, the sentinel TimeHelper.EmptyDateTime is returned
                // instead of throwing.
                if (!deviceTime.HasValue)
                    return TimeHelper.EmptyDateTime;
                return _target.DeviceTime.Value;
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        /// <value></value>
        public string Description
        {
            // The description is the event's label as given by GetLabel.
            get { return _target.GetLabel(); }
        }

        /// <summary>
        /// Note
        /// </summary>
        /// <value></value>
        public string Note
        {
            // The note is passed through unchanged.
            get { return _target.Note; }
        }

        #endregion
    }

    #endregion

    #region FilterAnnotationWrapper

    /// <summary>
    /// FilterAnnotations implementation.
    /// </summary>
    internal class FilterAnnotationsWrapper : ComCollectionBase<IFilterAnnotation>, IFilterAnnotations
    {
        #region Data

        /// <summary>
        /// This field is kept so that the Add methods create new annotations in the underlying
        /// collection.
        /// </summary>
        private readonly ObroRo.Interop.LifenetInterfaceDefs.IFilterAnnotations _target;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="FilterAnnotationsWrapper"/> class.
        /// </summary>
        /// <param name="target"></param>
        public FilterAnnotationsWrapper(ObroRo.Interop.LifenetInterfaceDefs.IFilterAnnotations target)
        {
            _target = target;
            // Existing annotations are wrapped once, in the source's enumeration order.
            ItemCollection.AddRange(target.Cast<ObroRo.Interop.LifenetInterfaceDefs.IFilterAnnotation>()
                .Select(fa => new FilterAnnotationWrapper(fa)));
        }

        #endregion

        #region IFilterAnnotations Members

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public IFilterAnnotation Add(DateTime dateTime, string description)
        {
            // The annotation is created in the source before it is wrapped and appended, so after
            // the call it is at 1-based index Count.
            var filterAnnotation = new FilterAnnotationWrapper(_target.Add(dateTime, description));
            ItemCollection.Add(filterAnnotation);
            return filterAnnotation;
        }

        /// <summary>
        /// AddBySampleNumber
        /// </summary>
        /// <param name="sampleNumber"></param>
        /// <param name="sampleRate"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public IFilterAnnotation AddBySampleNumber(int sampleNumber, int sampleRate, string description)
        {
            // The sample number and rate are passed on unchanged, and turning them into an
            // annotation is left to the source's AddBySampleNumber.
            var filterAnnotation = new FilterAnnotationWrapper(_target.AddBySampleNumber(sampleNumber, sampleRate, description));
            ItemCollection.Add(filterAnnotation);
            return filterAnnotation;
        }

        #endregion
    }

    /// <summary>
    /// FilterAnnotation implementation.
    /// </summary>
    internal class FilterAnnotationWrapper : IFilterAnnotation
    {
        #region Data

        private readonly ObroRo.Interop.LifenetInterfaceDefs.IFilterAnnotation _target;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="FilterAnnotationWrapper"/> class.
        /// </summary>
        /// <param name="target"></param>
        public FilterAnnotationWrapper(ObroRo.Interop.LifenetInterfaceDefs.IFilterAnnotation target)
        {
            _target = target;
        }

        #endregion

        #region IFilterAnnotation Members

        public DateTime DateTime
        {
            get { return _target.DateTime; }
            // Annotations are read-only through this wrapper, so any assignment throws.
            set { throw new NotSupportedException(); }
        }

        public string Description
        {
            get { return _target.Description; }
            set { throw new NotSupportedException(); }
        }

        #endregion
    }
    #endregion

    #region EventWrapper

    /// <summary>
    /// Events implementation.
    /// </summary>
    internal class EventsWrapper : ComCollectionBase<IEvent>, IEvents, IEvents10
    {
        /// <summary>
        /// The source is kept because FindEvent and FirstEventID query it directly rather than the
        /// snapshot.
        /// </summary>
        private readonly ObroRo.Interop.LifenetInterfaceDefs.IEvents _events;

        internal EventsWrapper(ObroRo.Interop.LifenetInterfaceDefs.IEvents events)
        {
            _events = events;
            // The source is indexed from 1, so with Count 2 the loop reads _events[1] and
            // _events[2].
            for (int i = 1; i <= events.Count; i++)
            {
                // A null element from the source makes EventWrapper throw ArgumentNullException,
                // which aborts construction.
                ItemCollection.Add(new EventWrapper(_events[i]));
            }
        }
        
        #region IEvents Members

        public IEvent Add(ObroRo.Interop.LifenetInterfaceDefs.EventType eventType, short eventId, DateTime dateTime, short templateIndex, short leadId, int sampleNumber, int sampleRate)
        {
            // Events cannot be added through this wrapper.
            throw new NotSupportedException();
        }

        public bool FindEvent(short idVal, out IEvent retEvent)
        {
           ObroRo.Interop.LifenetInterfaceDefs.IEvent theEvent; 
           // The lookup goes to the source, and a found event is returned as a new wrapper, not as
           // the instance already in the list.
           var found =  _events.FindEvent(idVal, out theEvent);
           if (found)
               retEvent = new EventWrapper(theEvent);
           else
               retEvent = null;
            
           return found;
        }
      
        public short FirstEventID
        {
            get
            {
                // This value comes straight from the source.
                return _events.FirstEventID;
            }
        }

        #endregion
    }

    /// <summary>
    /// Event implementation.
    /// </summary>
    internal class EventWrapper : IEvent
    {
        #region Data

        /// <summary>
        /// This field is never null, because the constructor rejects null.
        /// </summary>
        private readonly ObroRo.Interop.LifenetInterfaceDefs.IEvent _event;

        #endregion

        #region CTORs

        internal EventWrapper(ObroRo.Interop.LifenetInterfaceDefs.IEvent eventSrc)
        {
            if (eventSrc == null)
                throw new ArgumentNullException("eventSrc");
            
            _event = eventSrc;
        }

        #endregion

        #region IEvent Members

        public void AddValue(ObroRo.Interop.LifenetInterfaceDefs.EventValue valueType, object val)
        {
            // Values cannot be added through this wrapper.
            throw new NotSupportedException();
        }

        public int Count
        {
            get
            {
                return _event.Count;
            }
        }

        public DateTime DateTime
        {
            get
            {
                return _event.DateTime;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public object GetValue(ObroRo.Interop.LifenetInterfaceDefs.EventValue valueType)
        {
            // The value object is returned as the source gives it.
            return _event.GetValue(valueType);
        }

        public void GetValueByIndex(int index, out ObroRo.Interop.LifenetInterfaceDefs.EventValue valueType, out object retVal)
        {
            ObroRo.Interop.LifenetInterfaceDefs.EventValue eventValue;
            // The value type is received in a local and then copied to the out parameter, and the
            // index follows the source's convention.
            _event.GetValueByIndex(index, out eventValue, out retVal);
            valueType = eventValue;
        }

        public short ID
        {
            get
            {
                return _event.ID;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public short LeadID
        {
            get
            {
                return _event.LeadID;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int SampleNumber
        {
            get
            {
                return _event.SampleNumber;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int SampleRate
        {
            get
            {
                return _event.SampleRate;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public short TemplateIndex
        {
            get
            {
                return _event.TemplateIndex;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public ObroRo.Interop.LifenetInterfaceDefs.EventType Type
        {
            get
            {
                return _event.Type;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
    #endregion
}
