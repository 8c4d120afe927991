/*
 * Holds one flags value per waveform sample and lets callers read, edit, serialize and query those
 * flags. Edits go through the indexer, which marks the entity dirty only when a value really
 * changes, while IncreaseSize and Trim resize without marking. Event and interval queries are
 * registered as factories in Cache at construction and read back through Cache.Read by an integer
 * key. Serialize trims trailing zero flags and gzips one byte per sample, and Restore reverses
 * that and replaces the array. The same data is also offered read-only through ICprSamplePoints,
 * whose time base comes from the parent result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.CprAnalysis;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [Guid("47C5E5EB-CA61-4601-A5F0-877F9B52A065")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1CsDataModel.CPRSamplePointsEntity")]
    [ComDefaultInterface(typeof(ICPRSamplePointsEntity))]
    public class CPRSamplePointsEntity : WritableEntity, ICPRSamplePointsEntity, ICprSamplePoints, IEnumerable<CPRSamplePointFlags>
    {
        /// <summary>
        /// Keys under which InitializeCache registers each derived value in Cache; the query
        /// methods read values back by the same keys, so each key must stay unique.
        /// </summary>
        private const int CachedFieldIdIsEditByUser             = 1;
        private const int CachedFieldIdEventsC                  = 2;
        private const int CachedFieldIdEventsV                  = 3;
        private const int CachedFieldIdIntervalsCPRPrompted     = 4;
        private const int CachedFieldIdIntervalsValidDataState  = 5;

        /// <summary>
        /// Starts empty rather than null so SampleCount, the queries and Trim work on a fresh
        /// entity; Restore, Load, Clear and resizing replace this array rather than refilling it.
        /// </summary>
        private CPRSamplePointFlags[] _samplePointFlagsColl = new CPRSamplePointFlags[0];

        public CPRSamplePointsEntity(ICVDACResultEntity parentCvdacResult) : base(parentCvdacResult.EntityTreeManager)
        {
            InitializeCache();
            ParentCVDACResult = parentCvdacResult;
        }

        public CPRSamplePointsEntity(ICVDACResultEntity parentCvdacResult, byte[] data) : this(parentCvdacResult)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            Restore(data);
            // Restore marks the entity dirty, so the flag is reset here: data just loaded from
            // storage counts as unchanged.
            ResetDirtyFlag();
        }

        /// <summary>
        /// Each factory reads _samplePointFlagsColl through this when it runs, not when it is
        /// registered, so a later array replacement, as in CreateCopy, is seen by it.
        /// </summary>
        private void InitializeCache()
        {
            Cache.Add(CachedFieldIdIsEditByUser, () => _samplePointFlagsColl.Any(flag => flag.IsEditedByUser()));
            Cache.Add(CachedFieldIdEventsC, () => SelectSamplesWithEventsUncached(CPREventFilter.EventsC));
            Cache.Add(CachedFieldIdEventsV, () => SelectSamplesWithEventsUncached(CPREventFilter.EventsV));
            Cache.Add(CachedFieldIdIntervalsCPRPrompted, () => SelectIntervalsUncached(CPRIntervalFilter.CPRPrompted));
            Cache.Add(CachedFieldIdIntervalsValidDataState, () => SelectIntervalsUncached(CPRIntervalFilter.ValidDataState));
        }

        /// <summary>
        /// Returns the indexes of every matching sample in ascending order; for EventsC with C
        /// events at samples 2 and 7 the list is [2, 7].
        /// </summary>
        private ISampleNumberList SelectSamplesWithEventsUncached(CPREventFilter filterCriteria)
        {
            var list = new List<int>();
            for (var i = 0; i < _samplePointFlagsColl.Length; ++i)
            {
                if (IsMatchFilterCriteria(_samplePointFlagsColl[i], filterCriteria))
                {
                    list.Add(i);
                }
            }

            return new SampleNumberList(this, list);
        }

        /// <summary>
        /// Groups consecutive matching samples into inclusive intervals: matches at [no, yes, yes,
        /// no, yes] give {1,2} and {4,4}. The inner loop leaves i on the first non-matching sample
        /// or at the end, and the outer ++i then skips it, which is correct because that sample is
        /// already known not to match.
        /// </summary>
        private IWaveformIntervalList SelectIntervalsUncached(CPRIntervalFilter filterCriteria)
        {
            var list = new List<WaveformInterval>();
            for (var i = 0; i < _samplePointFlagsColl.Length; ++i)
            {
                if (IsMatchFilterCriteria(_samplePointFlagsColl[i], filterCriteria))
                {
                    var interval = new WaveformInterval { FirstSample = i };
                    do
                    {
                        interval.LastSample = i;
                        ++i;
                    } while (i < _samplePointFlagsColl.Length && IsMatchFilterCriteria(_samplePointFlagsColl[i], filterCriteria));

                    list.Add(interval);
                }
            }

            return new WaveformIntervalList(this, list);
        }

        /// <summary>
        /// Any filter value other than the two handled ones throws ArgumentOutOfRangeException.
        /// </summary>
        private static bool IsMatchFilterCriteria(CPRSamplePointFlags flags, CPREventFilter filterCriteria)
        {
            switch (filterCriteria)
            {
                case CPREventFilter.EventsC:
                    return flags.ExtractEventCType().IsEventCPresent();
                    
                case CPREventFilter.EventsV:
                    return flags.ExtractEventVType().IsEventVPresent();
            }
            
            throw new ArgumentOutOfRangeException("filterCriteria");
        }

        private static bool IsMatchFilterCriteria(CPRSamplePointFlags flags, CPRIntervalFilter filterCriteria)
        {
            switch (filterCriteria)
            {
                case CPRIntervalFilter.ValidDataState:
                    return flags.IsValidDataState();

                case CPRIntervalFilter.CPRPrompted:
                    return flags.IsCPRPrompted();
            }

            throw new ArgumentOutOfRangeException("filterCriteria");
        }

        /// <summary>
        /// Array.Resize copies the existing flags into a new array: growing adds zero flags and
        /// shrinking drops the tail. An equal size returns early and keeps the same array.
        /// </summary>
        private void ResizeWithoutMarkingAsChanged(int newSize)
        {
            if (_samplePointFlagsColl.Length == newSize)
            {
                return;
            }

            Array.Resize(ref _samplePointFlagsColl, newSize);
        }

        #region COM and CLI interfaces implementation

        #region IEnumerator interface

        /// <summary>
        /// Explicit COM interface member; it returns the non-generic enumerator over the same array
        /// as the generic one.
        /// </summary>
        IEnumerator ICPRSamplePointsEntity.GetEnumerator()
        {
            // return non-generic version
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// The array is copied so edits on either entity do not affect the other. The object
        /// initializer replaces the array after the constructor has registered the cache factories,
        /// which read the field only when they run. The copy is then marked dirty so that it starts
        /// out as changed.
        /// </summary>
        public ICPRSamplePointsEntity CreateCopy(ICVDACResultEntity parentCvdacForCopy)
        {
            var copyOfSamplePointFlagsColl = new CPRSamplePointFlags[_samplePointFlagsColl.Length];
            _samplePointFlagsColl.CopyTo(copyOfSamplePointFlagsColl, 0);

            var copy = new CPRSamplePointsEntity(parentCvdacForCopy) { _samplePointFlagsColl = copyOfSamplePointFlagsColl };
            copy.MarkAsDirty();

            return copy;
        }

        #region ICVDACResultEntity interface

        public ICVDACResultEntity ParentCVDACResult { get; private set; }

        #endregion

        #region IList interface
        public CPRSamplePointFlags this[int index]
        {
            get { return _samplePointFlagsColl[index]; }
            set
            {
                // A value is written, and the entity marked dirty, only when it differs, so
                // rewriting the same flags leaves the entity clean.
                if (_samplePointFlagsColl[index] != value)
                {
                    _samplePointFlagsColl[index] = value;
                    MarkAsDirty();
                }
            }
        }
        #endregion

        #region IStorable interface
        /// <summary>
        /// Trim shrinks the live array without marking it dirty, so after a save and restore
        /// SampleCount can be smaller, and readers past the end get empty info.
        /// </summary>
        public byte[] Serialize()
        {
            Trim();

            var decompressedData = _samplePointFlagsColl.Cast<byte>().ToArray();
            using (var compressedDataStream = new MemoryStream())
            {
                // The inner using must dispose the GZipStream before ToArray so the final
                // compressed block reaches compressedDataStream; ToArray still works on the
                // MemoryStream that this disposal closes.
                using (var decompressedDataStream = new MemoryStream(decompressedData))
                using (var compressor = new GZipStream(compressedDataStream, CompressionMode.Compress))
                {
                    decompressedDataStream.WriteTo(compressor);
                }

                return compressedDataStream.ToArray();
            }
        }

        /// <summary>
        /// Decompresses in 4096-byte chunks until Read returns 0, then turns each byte into one
        /// flag and replaces the array as a whole. A null data array fails in the MemoryStream
        /// constructor, and on success the entity ends up dirty.
        /// </summary>
        public void Restore(byte[] data)
        {
            using (var decompressedDataStream = new MemoryStream())
            {
                using (var compressedDataStream = new MemoryStream(data))
                using (var decompressor = new GZipStream(compressedDataStream, CompressionMode.Decompress))
                {
                    const int bufferSize = 4096;
                    byte[] buffer = new byte[bufferSize];
                    int count;

                    while ((count = decompressor.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        decompressedDataStream.Write(buffer, 0, count);
                    }
                }
                {
                    var restoredBuffer = decompressedDataStream.ToArray();
                    _samplePointFlagsColl = new CPRSamplePointFlags[restoredBuffer.Length];
                    for (var i = 0; i < restoredBuffer.Length; ++i)
                    {
                        _samplePointFlagsColl[i] = (CPRSamplePointFlags)restoredBuffer[i];
                    }
                }
            }
            MarkAsDirty();
        }
        #endregion

        /// <summary>
        /// The input is copied, so the caller's array can change afterwards without affecting this
        /// entity.
        /// </summary>
        public void Load(CPRSamplePointFlags[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            _samplePointFlagsColl = new CPRSamplePointFlags[data.Length];
            data.CopyTo(_samplePointFlagsColl, 0);
            MarkAsDirty();
        }

        /// <summary>
        /// Samples past the end read as CPRSamplePointInfo.Empty, which lets the Add methods work
        /// on samples not yet stored; a negative number reaches the array and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public CPRSamplePointInfo GetSamplePointInfo(int sampleNumber)
        {
            if (sampleNumber >= _samplePointFlagsColl.Length)
            {
                return CPRSamplePointInfo.Empty;
            }

            return _samplePointFlagsColl[sampleNumber].ToCPRSamplePointInfo();
        }

        public int SampleCount
        {
            get { return _samplePointFlagsColl.Length; }
        }

        /// <summary>
        /// An already empty collection returns early so that it is not marked dirty.
        /// </summary>
        public void Clear()
        {
            if (_samplePointFlagsColl.Length == 0)
            {
                return;
            }

            _samplePointFlagsColl = new CPRSamplePointFlags[0];
            MarkAsDirty();
        }

        /// <summary>
        /// Drops trailing samples whose flags byte is zero. For bytes [5, 0, 3, 0, 0], newSize
        /// walks 4, 3, 2 and stops at the 3, leaving three samples; an all-zero array shrinks to
        /// length 0.
        /// </summary>
        public void Trim()
        {
            var newSize = _samplePointFlagsColl.Length - 1;
            while ((newSize >= 0) && ((byte)_samplePointFlagsColl[newSize] == 0))
            {
                --newSize;
            }

            // special case: don't use MarkAsChanged!
            ResizeWithoutMarkingAsChanged(newSize + 1);
        }

        /// <summary>
        /// Only grows the array, with zero flags in the new slots; the indexer write that callers
        /// make afterwards is what marks the entity dirty.
        /// </summary>
        public void IncreaseSize(int newSize)
        {
            if (_samplePointFlagsColl.Length >= newSize)
            {
                // Do nothing
                return;
            }

            // special case: don't use MarkAsChanged!
            ResizeWithoutMarkingAsChanged(newSize);
        }

        /// <summary>
        /// Reads the cached result of checking whether any flag reports a user edit.
        /// </summary>
        public bool IsEditedByUser()
        {
            return Cache.Read<bool>(CachedFieldIdIsEditByUser);
        }

        /// <summary>
        /// Returns, through Cache, the lists built by SelectSamplesWithEventsUncached; each
        /// SampleNumberList refers back to this entity.
        /// </summary>
        public ISampleNumberList SelectSamplesWithEvents(CPREventFilter filterCriteria)
        {
            switch (filterCriteria)
            {
                case CPREventFilter.EventsC: return Cache.Read<ISampleNumberList>(CachedFieldIdEventsC);
                case CPREventFilter.EventsV: return Cache.Read<ISampleNumberList>(CachedFieldIdEventsV);
                default: throw new ArgumentOutOfRangeException("filterCriteria");
            }
        }

        public IWaveformIntervalList SelectIntervals(CPRIntervalFilter filterCriteria)
        {
            switch (filterCriteria)
            {
                case CPRIntervalFilter.ValidDataState: return Cache.Read<IWaveformIntervalList>(CachedFieldIdIntervalsValidDataState);
                case CPRIntervalFilter.CPRPrompted: return Cache.Read<IWaveformIntervalList>(CachedFieldIdIntervalsCPRPrompted);
                default: throw new ArgumentOutOfRangeException("filterCriteria");
            }
        }

        /// <summary>
        /// Returns false when a C event is already present. A sample whose CDAC-generated event was
        /// deleted gets it back as CDACGenerated, and any other gets UserCreated. IncreaseSize runs
        /// before the write because GetSamplePointInfo may have returned Empty for a sample past
        /// the end.
        /// </summary>
        public bool AddEventC(int sampleNumber)
        {
            var pointInfo = GetSamplePointInfo(sampleNumber);
            if(pointInfo.CEventType.IsEventCPresent())
            {
                return false;
            }

            pointInfo.CEventType = ((pointInfo.CEventType == CPREventCType.DeletedCDACGenerated) ? CPREventCType.CDACGenerated : CPREventCType.UserCreated);

            IncreaseSize(sampleNumber + 1);
            this[sampleNumber] = pointInfo.ToCPRSamplePointFlags();

            return true;
        }

        /// <summary>
        /// Same rules as AddEventC, for the V event type.
        /// </summary>
        public bool AddEventV(int sampleNumber)
        {
            var pointInfo = GetSamplePointInfo(sampleNumber);
            if (pointInfo.VEventType.IsEventVPresent())
            {
                return false;
            }

            pointInfo.VEventType = ((pointInfo.VEventType == CPREventVType.DeletedVDACGenerated) ? CPREventVType.VDACGenerated : CPREventVType.UserCreated);

            IncreaseSize(sampleNumber + 1);
            this[sampleNumber] = pointInfo.ToCPRSamplePointFlags();

            return true;
        }

        /// <summary>
        /// Returns false when no C event is present. Removing a CDAC-generated event leaves
        /// DeletedCDACGenerated, which AddEventC later turns back into CDACGenerated; any other
        /// present type becomes NoEvent.
        /// </summary>
        public bool RemoveCEvent(int sampleNumber)
        {
            var pointInfo = GetSamplePointInfo(sampleNumber);
            if (!pointInfo.CEventType.IsEventCPresent())
            {
                return false;
            }

            pointInfo.CEventType = ((pointInfo.CEventType == CPREventCType.CDACGenerated) ? CPREventCType.DeletedCDACGenerated : CPREventCType.NoEvent);
            this[sampleNumber] = pointInfo.ToCPRSamplePointFlags();

            return true;
        }

        /// <summary>
        /// V counterpart of RemoveCEvent: VDACGenerated leaves DeletedVDACGenerated behind.
        /// </summary>
        public bool RemoveVEvent(int sampleNumber)
        {
            var pointInfo = GetSamplePointInfo(sampleNumber);
            if (!pointInfo.VEventType.IsEventVPresent())
            {
                return false;
            }

            pointInfo.VEventType = ((pointInfo.VEventType == CPREventVType.VDACGenerated) ? CPREventVType.DeletedVDACGenerated : CPREventVType.NoEvent);
            this[sampleNumber] = pointInfo.ToCPRSamplePointFlags();

            return true;
        }

        /// <summary>
        /// Sets CDACGenerated unless it is already set, so it also overwrites UserCreated and
        /// DeletedCDACGenerated; the size is raised first because the sample may lie past the end.
        /// </summary>
        public void AddCDACEventC(int sampleNumber)
        {
            IncreaseSize(sampleNumber + 1);
            if (_samplePointFlagsColl[sampleNumber].ExtractEventCType() == CPREventCType.CDACGenerated)
            {
                return;
            }

            this[sampleNumber] = _samplePointFlagsColl[sampleNumber].GetCopyWithChangedCType(CPREventCType.CDACGenerated);
        }

        /// <summary>
        /// V counterpart of AddCDACEventC.
        /// </summary>
        public void AddVDACEventV(int sampleNumber)
        {
            IncreaseSize(sampleNumber + 1);
            if (_samplePointFlagsColl[sampleNumber].ExtractEventVType() == CPREventVType.VDACGenerated)
            {
                return;
            }

            this[sampleNumber] = _samplePointFlagsColl[sampleNumber].GetCopyWithChangedVType(CPREventVType.VDACGenerated);
        }

        #region ICPRSamplePoints interface implementation

        /// <summary>
        /// Read-only view for ICprSamplePoints: samples past the end report not valid and not
        /// prompted.
        /// </summary>
        void ICprSamplePoints.GetValues(int sampleNumber, out bool valid, out bool promptingForCpr)
        {
            if (sampleNumber >= _samplePointFlagsColl.Length)
            {
                valid = false;
                promptingForCpr = false;

                return;
            }

            valid = _samplePointFlagsColl[sampleNumber].IsValidDataState();
            promptingForCpr = _samplePointFlagsColl[sampleNumber].IsCPRPrompted();
        }

        /// <summary>
        /// Adding samples, and setting the time base below, are not supported through this
        /// interface.
        /// </summary>
        void ICprSamplePoints.Add(bool valid, bool promptingForCpr)
        {
            throw new NotSupportedException();
        }

        int ICprSamplePoints.Count
        {
            get { return SampleCount; }
        }

        /// <summary>
        /// The time base comes from the parent result, which both constructors set.
        /// </summary>
        DateTime ICprSamplePoints.SampleZeroDateTime
        {
            get { return ParentCVDACResult.SampleZeroDeviceTime; }

            // ReSharper disable once ValueParameterNotUsed
            set { throw new NotSupportedException(); }
        }

        double ICprSamplePoints.RatePerSec
        {
            get { return ParentCVDACResult.SampleRateHz; }

            // ReSharper disable once ValueParameterNotUsed
            set { throw new NotSupportedException(); }
        }

        #endregion

        #endregion

        #region IEnumerable<CPRSamplePointFlags> implementation

        /// <summary>
        /// Arrays expose only a non-generic GetEnumerator publicly, so the cast selects the generic
        /// one. The enumerator is bound to the current array, so a later Restore, Load, Clear or
        /// resize is not seen by it.
        /// </summary>
        public IEnumerator<CPRSamplePointFlags> GetEnumerator()
        {
            var generic = (IEnumerable<CPRSamplePointFlags>)_samplePointFlagsColl;
            return generic.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
