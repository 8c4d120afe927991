using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ObroRo.Common.Presentation.Resources;
using ObroRo.Common.Presentation.WaveformRenderer.Scales.Abstract;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using RectangleF = System.Drawing.RectangleF;

namespace ObroRo.Common.Presentation.WaveformRenderer
{
    /// <summary>
    ///   Encapsulates the rendering of a <see cref="LeadWaveform"/>.
    /// </summary>
    /// <remarks>
    ///   Only supports linear <see cref="IWaveformHorizontalScale"/> and <see cref="IWaveformVerticalScale"/>.
    /// </remarks>
    public class LeadWaveformRenderer
    {
        private readonly LeadWaveform _waveform;
        private readonly IWaveformVerticalScale _verticalScale;
        private readonly IWaveformHorizontalScale _horizontalScale;

        /// <summary>
        ///   Creates a new instance of <see cref="LeadWaveformRenderer"/>.
        /// </summary>
        /// <param name="waveform">
        ///   The waveform to render.
        /// </param>
        /// <param name="verticalScale">
        ///   The vertical scale to be used when rendering the waveform.
        ///   Only linear scales are supported.
        /// </param>
        /// <param name="horizontalScale">
        ///   The horizontal scale to be used when rendering the waveform.
        ///   Only linear scales are supported.
        /// </param>
        public LeadWaveformRenderer(
            LeadWaveform waveform,
            IWaveformVerticalScale verticalScale,
            IWaveformHorizontalScale horizontalScale)
        {
            if (waveform == null)
            {
                throw new ArgumentNullException("waveform");
            }

            if (verticalScale == null)
            {
                throw new ArgumentNullException("verticalScale");
            }

            if (horizontalScale == null)
            {
                throw new ArgumentNullException("horizontalScale");
            }

            // Samples are mapped with one affine transform per segment, built from two reference
            // points on each scale. That mapping is exact only for linear scales, so other scales
            // are refused here.
            if (!verticalScale.IsLinear)
            {
                throw new ArgumentException(NonLocalizableStrings.NonLinearScalesAreNotSupportedError, "verticalScale");
            }

            if (!horizontalScale.IsLinear)
            {
                throw new ArgumentException(NonLocalizableStrings.NonLinearScalesAreNotSupportedError, "horizontalScale");
            }

            _waveform = waveform;
            _verticalScale = verticalScale;
            _horizontalScale = horizontalScale;
        }

        /// <summary>
        ///   Renders the waveform.
        /// </summary>
        /// <param name="graphics">
        ///   Used to render the waveform using the lead's color.
        /// </param>
        /// <param name="targetRectPx">
        ///   The rectangle where the rendering should take place.
        /// </param>
        /// <param name="tracePen">
        ///   The tracing pen.
        /// </param>
        public void RenderWaveform(IGraphics graphics, RectangleF targetRectPx, Pen tracePen)
        {
            // Drawing a lead requires finding the
            // segments within the lead that are inside the target view.
            var visibleSegments = SelectVisibleSegments();
            // With nothing visible, return before allocating the clip region or saving the
            // graphics state.
            if (visibleSegments.Length == 0)
            {
                return;
            }

            // The region is disposed only after Restore, so it stays alive for as long as it is
            // set as the clip.
            using (var clippingRegion = new Region(targetRectPx))
            {
                var state = graphics.Save();
                try
                {
                    graphics.Clip = clippingRegion;
                    graphics.SetSmoothingMode(SmoothingMode.HighQuality);

                    foreach (var segment in visibleSegments)
                    {
                        RenderSegment(graphics, segment, targetRectPx, tracePen);
                    }
                }
                finally
                {
                    // Restores the saved state even if drawing a segment throws, so the clip and
                    // smoothing mode set here are not left on the caller's graphics.
                    graphics.Restore(state);
                }
            }
        }

        private IWaveformSegment[] SelectVisibleSegments()
        {
            var drawingInterval = _horizontalScale.GetDrawingInterval();

            // Segments that only partly overlap the drawing interval are drawn whole; the clip
            // region trims whatever falls outside the target rectangle.
            var segments = _waveform.Segments.Where(s => s.Interval.Intersects(drawingInterval)).ToArray();

            return segments;
        }

        private void RenderSegment(
            IGraphics graphics,
            IWaveformSegment segment,
            RectangleF targetRectPx,
            Pen tracePen)
        {
            // An empty segment would give a zero-width world rectangle for the transform.
            if (segment.Interval.SampleCount <= 0)
            {
                return;
            }

            // Create a local context for rendering a segment.
            SetSegmentDrawingTransform(graphics, segment.Interval, targetRectPx);

            foreach (var tracingSegment in SelectSubSegments(segment))
            {
                // Need at least two points to trace a line.
                if (tracingSegment.Length > 1)
                {
                    graphics.DrawLinesPtv(tracePen, tracingSegment);
                }
            }
        }

        private void SetSegmentDrawingTransform(IGraphics graphics, SampleInterval segment, RectangleF targetRectPx)
        {
            var left = _horizontalScale.TimeToHorizontalPosition(targetRectPx, segment.StartSample);
            var right = _horizontalScale.TimeToHorizontalPosition(targetRectPx, segment.EndSample);

            // Get the Y coordinate of waveform value of 100 and -100 on the screen.
            const double TopValue = 100.0;
            const double BottomValue = -100.0;

            // The two reference values, 100 and -100, fix the vertical mapping; every other sample
            // value follows from the linear scale.
            var top = _verticalScale.SampleValueToVerticalPosition(targetRectPx, (short)TopValue);
            var bottom = _verticalScale.SampleValueToVerticalPosition(targetRectPx, (short)BottomValue);

            // Avoid a degenerate device rectangle.
            if (left == right)
            {
                // A zero-width or zero-height device rectangle would collapse the mapping.
                // Widening it by one pixel on each side keeps the transform invertible.
                left -= 1;
                right += 1;
            }

            if (top == bottom)
            {
                top -= 1;
                bottom += 1;
            }

            var deviceRectangle = new RectangleF(
                left, top, right - left, bottom - top);
            // World X runs from 0 to SampleCount, matching the sample indices used as point X
            // values. The world height is -200, so value 100 lands on top and -100 lands on
            // bottom.
            var worldRectangle = new RectangleF(
                0, (float)TopValue, segment.SampleCount, (float)BottomValue - (float)TopValue);
            graphics.SetAnisotropicTransformation(deviceRectangle, worldRectangle);
        }

        // Enumerates the sub segments of the given segment.
        // The sub segments are located between neighboring invalid samples.
        private static IEnumerable<Point[]> SelectSubSegments(IWaveformSegment segment)
        {
            var samples = segment.Samples;
            var sampleCount = samples.Count;
            int i = 0;

            while (i < sampleCount)
            {
                // Invalid samples split the trace into separate polylines. A lone valid sample
                // between invalid ones yields a one-point slice, which RenderSegment does not
                // draw.
                if (samples[i] == Constants.WaveformSampleValueInvalid)
                {
                    // Skip invalid samples.
                    ++i;
                    continue;
                }

                // Find the end of the sub segment.
                yield return SelectValidSamplesInterval(samples, ref i);
            }
        }

        // Enumerates the range of valid samples at the current position of <code>i</code> in <code>samples</code>.
        private static Point[] SelectValidSamplesInterval(IList<short> samples, ref int i)
        {
            // Caps each slice at 256 points; a longer run of valid samples is split into several
            // slices.
            const int RenderDecimationLimit = 256;

            // Inclusive lower offset of the returned slice.
            var lower = i++;

            // Set when the slice was cut at the decimation limit.
            var sameAsHigh = false;

            // Inclusive upper offset of the returned slice.
            var count = samples.Count;
            while (i < count && samples[i] != Constants.WaveformSampleValueInvalid)
            {
                if (i - lower + 1 >= RenderDecimationLimit)
                {
                    // The cut sample ends this slice. Because i is not advanced past it, it also
                    // starts the next slice, so consecutive slices share a point and the trace has
                    // no gap. For example, 600 valid samples give slices 0..255, 255..510 and
                    // 510..599.
                    sameAsHigh = true;
                    break;
                }
                i++;
            }

            // Without a cut, i stops on the first invalid sample or at the end, one past the last
            // valid sample.
            var upper = sameAsHigh ? i : i - 1;

            // Collect the slice.
            var points = new Point[upper - lower + 1];
            for (var k = lower; k <= upper; ++k)
            {
                // X is the sample index within the segment and Y is the raw sample value, both in
                // the world coordinates set by SetSegmentDrawingTransform.
                points[k - lower] = new Point(k, samples[k]);
            }

            return points;
        }
    }
}
