using System;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    /// <summary>
    /// Represents a segment of the device episode waveform.
    /// </summary>
    public class DeviceEpisodeWaveformSegment : WaveformSegment
    {
        #region Fields and constants
        /// <summary>
        /// Device episode waveform.
        /// </summary>
        private readonly IWaveform _waveform;

        /// <summary>
        /// Waveform channel data segment.
        /// </summary>
        private readonly ISegment _segment;
        #endregion

        #region .ctors
        /// <summary>
        /// The base constructor reads segment before the body runs, so a null segment fails before
        /// the size check.
        /// </summary>
        public DeviceEpisodeWaveformSegment(IWaveform waveform, ISegment segment)
            : base(segment.AbsoluteSample, segment.NumberOfSamples)
        {
            _waveform = waveform;
            _segment = segment;

            // Only two bytes per sample are supported: 500 samples must take exactly 1000 bytes.
            if( segment.LengthInBytes != segment.NumberOfSamples * sizeof(Int16) )
            {
                throw new ArgumentException(NonLocalizableStrings.UnsupportedBytesPerSampleValue);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Loads the segment samples from internal waveform data.
        /// </summary>
        /// <returns>Array of <see cref="Int16"/> samples.</returns>
        protected override Int16[] LoadSamples()
        {
            var rawData = new Byte[_segment.LengthInBytes];
            var stream = (System.Runtime.InteropServices.ComTypes.IStream)_waveform.Stream();

            // The seek comes first so the read starts at this segment's offset wherever the stream
            // was last left.
            ComStreamHelper.SeekToPositionFromBeginning(stream, _segment.StreamPosition);
            ComStreamHelper.ReadEx(stream, rawData);
            // Samples are decoded as little-endian 16-bit values, matching the size checked in the
            // constructor.
            return BinaryDataConverter.UnpackInt16LittleEndianFromBinary(rawData);
        }
        #endregion
    }
}
