namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    using System.Linq;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// A waveform segment comprising other waveform segments.
    /// The segments that make up the composite segment are not guaranteed to exist contiguously - any gaps will be filled with invalid data.
    /// </summary>
    public class CompositeWaveformSegment : WaveformSegment
    {
        /// <summary>
        /// The <see cref="LeadWaveform"/> to which this segment belongs.
        /// </summary>
        private readonly LeadWaveform _leadWaveform;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeWaveformSegment" /> class.
        /// </summary>
        /// <param name="leadWaveform">The <see cref="LeadWaveform"/> to which this segment belongs.</param>
        /// <param name="regionMapping">The waveform region mapping that will be used to create this segment.</param>
        public CompositeWaveformSegment(LeadWaveform leadWaveform, IRegionMapping regionMapping)
            : base(regionMapping.StartSample, regionMapping.NumberOfSamples)
        {
            // The mapping must describe the same lead. The enum lead id is compared as an int
            // against the mapping's numeric id.
            if ((int)leadWaveform.LeadId != regionMapping.LeadID)
            {
                throw new System.ArgumentOutOfRangeException("regionMapping");
            }

            _leadWaveform = leadWaveform;
        }
        
        /// <summary>
        /// Initializes and returns the array with the appropriate data and invalid value where appropriate.
        /// </summary>
        /// <returns>An array of samples.</returns>
        protected override short[] LoadSamples()
        {
            // Every sample starts as invalid, so any part of the interval that no segment covers
            // stays invalid. checked throws OverflowException if the count exceeds int.MaxValue.
            short[] destination = Enumerable.Repeat(Constants.WaveformSampleValueInvalid, checked((int)Interval.SampleCount)).ToArray();

            SampleInterval thisInterval = this.Interval;
            // Segments that don't overlap this interval are dropped. Copies run in order of
            // intersection start, so where intersections overlap, the later copy overwrites the
            // earlier one. OrderBy is stable, so on equal starts the later segment in Segments
            // wins.
            var segmentsAndIntersections =
                from s in _leadWaveform.Segments
                select new { Segment = s, Intersection = s.Interval.FindIntersection(thisInterval), } into b
                where b.Intersection != null
                orderby b.Intersection.Value.StartSample
                select new { Segment = b.Segment, Intersection = b.Intersection.Value, };

            foreach (var data in segmentsAndIntersections)
            {
                CopySamplesFromSegment(data.Segment, data.Intersection, destination);
            }

            return destination;
        }

        /// <summary>
        /// Find the intersection between this segment and the <paramref name="sourceSegment"/> and copies that portion of the
        /// <paramref name="sourceSegment"/> to the <paramref name="destination"/> array.
        /// </summary>
        /// <param name="sourceSegment">The source from which to copy samples.</param>
        /// <param name="intersectionInterval">The intersection of this segment with the <paramref name="sourceSegment"/>.</param>
        /// <param name="destination">A destination array to which to copy data (the size of this segment).</param>
        private void CopySamplesFromSegment(IWaveformSegment sourceSegment, SampleInterval intersectionInterval, short[] destination)
        {
            // For example, if this interval starts at 100, the source starts at 80, and the
            // intersection starts at 100 with 30 samples, then the source index is 20, the
            // destination index is 0, and 30 samples are copied.
            long sourceIndex = intersectionInterval.StartSample - sourceSegment.Interval.StartSample;
            long destinationIndex = intersectionInterval.StartSample - this.Interval.StartSample;
            sourceSegment.CopySamplesTo(sourceIndex, destination, destinationIndex, intersectionInterval.SampleCount);
        }
    }
}
