/*
 * Wraps a source waveform and its segments behind the ECG filter's lead and segment interfaces.
 * LeadWaveformWrapper builds its segments collection from the source waveform and passes itself to
 * it. A filter hands each segment's filtered samples to PutBuffer, which marks the lead dirty.
 * Commit then writes into the destination waveform: segment by segment if anything was put,
 * otherwise the whole source stream unchanged. RegionSegmentWrapper resolves a region mapping's
 * lead and start sample to the segment that holds it.
 */
using System;
using System.Globalization;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.ECGFilterLib;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Wrappers
{
    #region WaveformSegmentWrapper

    /// <summary>
    /// WaveformSegment implementation.
    /// </summary>
    internal partial class WaveformSegmentWrapper : IWaveformSegment
    {
        #region Data

        /// <summary>
        /// Stays null until PutBuffer is called; WriteTo writes these samples when set and copies
        /// the segment's source bytes otherwise.
        /// </summary>
        private short[] _buffer;
        private readonly LeadWaveformWrapper _leadWaveform;
        private readonly ObroRo.Interop.LifenetInterfaceDefs.IWaveform _waveform;
        private readonly ISegment _segment;

        #endregion

        #region CTORs

        internal WaveformSegmentWrapper(LeadWaveformWrapper leadWaveform, ObroRo.Interop.LifenetInterfaceDefs.IWaveform waveform, ISegment segment)
        {
            // Only 2-byte samples are accepted, because PutBuffer stores a short[] and WriteTo
            // writes each value as two little-endian bytes.
            if (waveform.SampleSize != 2)
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.NonLocalizableStrings.ErrorWaveformSegmentSampleSize, waveform.SampleSize));

            _leadWaveform = leadWaveform;
            _waveform = waveform;
            _segment = segment;
        }

        #endregion

        #region IWaveformSegment Members

        /// <summary>
        /// LeadWaveform
        /// </summary>
        public ILeadWaveform LeadWaveform
        {
            get { return _leadWaveform; }
        }

        public int NumberOfSamples
        {
            get { return _segment.NumberOfSamples; }
        }

        public void PutBuffer(Array buffer)
        {
            // A buffer of NumberOfSamples values gives NumberOfSamples * 2 bytes, which is exactly
            // the segment's span at the enforced sample size. A shorter or longer array would
            // write past or short of that span.
            if(buffer.Length != NumberOfSamples)
                throw new ArgumentException("Size of arry doesn't match the size of original buffer.");

            // The cast throws InvalidCastException for any element type other than short.
            _buffer = (short[])buffer;
            // Marks the lead dirty, so Commit writes segment by segment instead of copying the
            // whole source stream.
            _leadWaveform.IsDirty = true;
        }
        
        public int StartSamplePosition
        {
            get { return _segment.AbsoluteSample; }
        }

        #endregion

        /// <summary>
        /// Seeks to the segment's byte offset, counted from the start of the stream (origin 0).
        /// placeHolder receives the new position, which is not used.
        /// </summary>
        internal void SetStartStreamPosition(IStream stream)
        {
            _LARGE_INTEGER streamPos;
            streamPos.QuadPart = _segment.StreamPosition;
            _ULARGE_INTEGER placeHolder = new _ULARGE_INTEGER();
            stream.RemoteSeek(streamPos, 0, ref placeHolder);
        }
    }
    #endregion

    #region LeadWaveformWrapper

    /// <summary>
    /// LeadWaveform implementation.
    /// </summary>
    internal partial class LeadWaveformWrapper : ILeadWaveform
    {
        #region Data

        private readonly ObroRo.Interop.LifenetInterfaceDefs.IWaveform _sourceWaveform;
        private readonly ObroRo.Interop.LifenetInterfaceDefs.IWaveform _destWaveform;
        private readonly IWaveformSegments _waveformSegments;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="LeadWaveformWrapper"/> class.
        /// </summary>
        /// <param name="destWaveform"></param>
        /// <param name="sourceWaveform"></param>
        internal LeadWaveformWrapper(ObroRo.Interop.LifenetInterfaceDefs.IWaveform destWaveform,
                                            ObroRo.Interop.LifenetInterfaceDefs.IWaveform sourceWaveform)
        {
            IsDirty = false;
            _destWaveform = destWaveform;
            _sourceWaveform = sourceWaveform;
            // Passes this so that a segment's PutBuffer can set IsDirty on this lead.
            _waveformSegments = new WaveformSegmentsWrapper(_sourceWaveform, this);
        }

        #endregion

        /// <summary>
        /// Starts false in the constructor; only PutBuffer sets it.
        /// </summary>
        internal bool IsDirty { get; set; }

        #region ILeadWaveform Members

        public int BaseLineCutoff
        {
            get { return _sourceWaveform.BaseLineCutoff; }
        }

        public int CountsPerUnit
        {
            get { return _sourceWaveform.CountsPerUnit; }
        }

        public bool IsPrefilteredByDevice
        {
            get { return _sourceWaveform.DataIsFiltered; }
        }

        public LeadEnum LeadID
        {
            get { return (LeadEnum)_sourceWaveform.LeadID; }
        }

        public int LowPassCutoff
        {
            get { return _sourceWaveform.LowPassCutoff; }
        }

        public int SampleRate
        {
            get { return _sourceWaveform.SampleRate; }
        }

        public IWaveformSegments WaveformSegments
        {
            get { return _waveformSegments; }
        }
        #endregion

        /// <summary>
        /// Call this once, after the filter has put its buffers; a buffer put after that is not
        /// written.
        /// </summary>
        internal void Commit()
        {
            if (IsDirty)
            {
                CopySegments();
            }
            else
            {
                CopyWholeStream();
            }

            // The destination's length is set to the source's length in both branches, because
            // each segment is rewritten at its own stream position.
            _destWaveform.StreamLength = _sourceWaveform.StreamLength;
        }
    }
    #endregion

    #region RegionSegmentWrapper

    /// <summary>
    /// Allows to modify/get items in a <see cref="RegionSegments"/>.
    /// </summary>
    internal class RegionSegmentWrapper : IRegionSegment
    {
        #region Data

        private readonly LeadEnum _leadId;
        private readonly IWaveformSegment _waveformSegment;
        private readonly int _waveformSegmentIndex;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="RegionSegmentWrapper"/> class.
        /// </summary>
        /// <param name="regionMapping"></param>
        /// <param name="leadWaveforms"></param>
        internal RegionSegmentWrapper(IRegionMapping regionMapping, ILeadWaveforms leadWaveforms)
        {
            _leadId = (LeadEnum)regionMapping.LeadID;
            var waveformSegments = leadWaveforms.GetItemByLeadID(_leadId).WaveformSegments;

            int currentSample = regionMapping.StartSample;

            _waveformSegmentIndex = -1;

            // Searches from the last segment backward, using i itself as the index; the
            // WaveformSegmentIndex comment calls it 1-based. The end check is inclusive, so a
            // sample on a shared boundary goes to the later segment. Example: A starts at 0 with
            // 1000 samples, B starts at 1000, and StartSample is 1000. B is tested first, matches,
            // and is kept.
            for (int i = waveformSegments.Count; i > 0; i--)
            {
                var waveformSegment = waveformSegments[i];
                var startSamplePosition = waveformSegment.StartSamplePosition;
                var endSamplePosition = startSamplePosition + waveformSegment.NumberOfSamples;
                if (currentSample >= startSamplePosition && currentSample <= endSamplePosition)
                {
                    _waveformSegment = waveformSegment;
                    _waveformSegmentIndex = i;
                    break;
                }
            }
            // If no segment contains the start sample, including when there are no segments,
            // construction fails.
            if (_waveformSegmentIndex == -1) // Not found.
                throw new System.Runtime.InteropServices.InvalidComObjectException(
                    "RegionMappings contains an item that doesn't match any waveform segment.");
        }

        #endregion

        #region OtherMethods

        /// <summary>
        /// Gets the <see cref="IWaveformSegment"/> associated with the mapping.
        /// </summary>
        /// <returns>The <see cref="IWaveformSegment"/>.</returns>
        public IWaveformSegment GetWaveformSegment()
        {
            return _waveformSegment;
        }
        #endregion

        #region IRegionSegment Members

        public LeadEnum LeadID
        {
            get { return _leadId; }
        }

        /// <summary>
        /// 1-based index
        /// </summary>
        public int WaveformSegmentIndex
        {
            get { return _waveformSegmentIndex; }
        }
        #endregion
    }

    #endregion
}
