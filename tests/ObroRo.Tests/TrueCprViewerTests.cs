/*
 * Draws TrueCPR episodes built by TrueCprStatisticsTests through TrueCPRViewer onto the PDF
 * renderer's graphics. The saved PDF is then read back with PdfSharp to check its text and stroked
 * polylines. Each test lays the viewer out for a 540-point width before it sets BeginOfInterval
 * and draws, the order the case view uses. Page text and polylines come from helpers in
 * TrueCprPerformanceReportTests or from the local Polylines parser. The constructor registers
 * StandardCodeStatServices application-wide, and Dispose puts the default services back for the
 * rest of the collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObroRo.CSS.Renderer.LNRendererFactory;
using ObroRo.CSS.Renderer.PdfRenderer;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;
using ObroRo.TrueCPRViewCtrl;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;

namespace ObroRo.Tests
{
    /// <summary>
    /// The TrueCPR viewer (022) drawing an episode's compressions the way the case view does (layout, then the
    /// waveforms and the time scale). The case view draws into a bitmap through DeviceContextGraphics, whose
    /// Resolution and SetMapMode call gdi32 (Windows only); here the same calls go to the PDF renderer's graphics.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class TrueCprViewerTests : IDisposable
    {
        public TrueCprViewerTests()
        {
            // These services stay registered application-wide until Dispose replaces them.
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            // Restores the defaults so later tests in the ApplicationWideServices collection do
            // not run with the CodeStat services.
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void DrawsTheEpisodesCompressionsAndTimeScale()
        {
            var episode = TrueCprStatisticsTests.TwoRunsOfCompressions();
            var viewer = new TrueCPRViewer();
            // The pause indication is hidden, so it is left out of the drawing whose polylines are
            // counted below.
            viewer.SetChannelVisibility(TrueCPRChannel.PauseIndication, false);
            viewer.AttachPDO(episode);
            viewer.SweepSpeed = SweepSpeed.SweepSpeed3000;
            var path = TrueCprPerformanceReportTests.NewPdfPath();
            try
            {
                int waveformsHeight, timeScaleHeight;
                using (IPdfRenderer renderer = new RendererFactory().CreatePdfRenderer(PdfPageSize.A4))
                {
                    viewer.LayoutForDrawing(renderer.Graphics, 0, 0, 540, out waveformsHeight, out timeScaleHeight);
                    // 5 mm boxes at 3000 mm an hour last 6 s; 540 points (190.5 mm) less the 1 cm label column
                    // hold 36 of them.
                    Assert.Equal(6, viewer.BoxDuration, 6);
                    // 36 boxes of 6 s give 216 s of visible waveform.
                    Assert.Equal(TimeSpan.FromSeconds(36 * 6), viewer.GetvisibleWaveformDuration());
                    Assert.True(waveformsHeight > timeScaleHeight && timeScaleHeight > 0);

                    // The interval start is set after layout; drawing from power-on puts 10:00:00
                    // on the time scale checked on page 2.
                    viewer.BeginOfInterval = episode.Report().PowerOnDateTime;
                    viewer.Draw(renderer.Graphics);
                    // The new page puts the time scale on page 2, apart from the waveforms on page
                    // 1.
                    renderer.NewPage(false);
                    viewer.DrawTimeScale(renderer.Graphics);
                    renderer.Save(path);
                }

                Assert.Contains("Depth (cm)", TrueCprPerformanceReportTests.PageText(path, 1));
                // Depth and rate: one line for each run of ten compressions.
                Assert.Equal(4, TrueCprPerformanceReportTests.Polylines(path)[0].Count(points => points == 10));
                Assert.Contains("10:00:00", TrueCprPerformanceReportTests.PageText(path, 2));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DrawingTheSameWindowTwiceDrawsTheSameTraces()
        {
            // One run of compressions 20 and 26 samples apart in turn (120 and 92 a minute); a 7.2 s window from 6 s on.
            var peaks = Enumerable.Range(0, 40).Select(i => 10 + 23 * i - (i % 2) * 3).ToArray();
            // Every peak gets the same value, 550.
            var episode = TrueCprStatisticsTests.NewTrueCprEpisode(peaks, peaks.Select(p => (short)550).ToArray(), 960);
            var viewer = new TrueCPRViewer();
            viewer.SetChannelVisibility(TrueCPRChannel.PauseIndication, false);
            viewer.AttachPDO(episode);
            viewer.SweepSpeed = SweepSpeed.SWEEP_25mmPerSec;
            var path = TrueCprPerformanceReportTests.NewPdfPath();
            try
            {
                int waveformsHeight, timeScaleHeight;
                using (IPdfRenderer renderer = new RendererFactory().CreatePdfRenderer(PdfPageSize.A4))
                {
                    viewer.LayoutForDrawing(renderer.Graphics, 0, 0, 540, out waveformsHeight, out timeScaleHeight);
                    // Both drawings use this same start, and nothing is changed on the viewer
                    // between them.
                    viewer.BeginOfInterval = episode.Report().PowerOnDateTime.AddSeconds(6);
                    viewer.Draw(renderer.Graphics);
                    renderer.NewPage(false);
                    // A second Draw with no change in between has to stroke the same lines as the
                    // first page.
                    viewer.Draw(renderer.Graphics);
                    renderer.Save(path);
                }

                // The rate is smoothed from each drawing's own first compression, not from the last one drawn before.
                using (var document = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                {
                    // NotEmpty keeps the equality below from passing on two empty pages.
                    Assert.NotEmpty(Polylines(document.Pages[0]));
                    Assert.Equal(Polylines(document.Pages[0]), Polylines(document.Pages[1]));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ChestHeightPeaksKeepTheCompressionsTimesBesideAForceLeadOfAnotherSampleRate()
        {
            var episode = TrueCprStatisticsTests.TwoRunsOfCompressions();
            IWaveform force;
            episode.Report().Waveforms().FindLead((short)TrueCPRLeadId.TrueCPR_FORCE, out force);
            // Gives the force lead a sample rate that differs from the other leads, so the times
            // have to be converted between rates.
            force.SampleRate = 80000;
            // The feature flag lives in shared configuration, so the finally block turns it back
            // off for later tests.
            var featureInfo = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo;
            featureInfo.TrueCPRPhysioOnlyViewEnabled = true;
            var path = TrueCprPerformanceReportTests.NewPdfPath();
            try
            {
                var viewer = new TrueCPRViewer();
                viewer.SetChannelVisibility(TrueCPRChannel.PauseIndication, false);
                viewer.SetChannelVisibility(TrueCPRChannel.Force, true);
                viewer.SetChannelVisibility(TrueCPRChannel.ChestHeightPeaks_Hmethod, true);
                viewer.AttachPDO(episode);
                viewer.SweepSpeed = SweepSpeed.SweepSpeed3000;
                int waveformsHeight, timeScaleHeight;
                using (IPdfRenderer renderer = new RendererFactory().CreatePdfRenderer(PdfPageSize.A4))
                {
                    viewer.LayoutForDrawing(renderer.Graphics, 0, 0, 540, out waveformsHeight, out timeScaleHeight);
                    viewer.BeginOfInterval = episode.Report().PowerOnDateTime;
                    viewer.Draw(renderer.Graphics);
                    renderer.Save(path);
                }

                // Depth, rate and chest height peaks: one line of ten points for each run, the three lines of a run
                // at the same times.
                using (var document = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                {
                    // A 20-operand line is ten points of x and y. Keeping the even positions keeps
                    // only the x coordinates, the times of the points.
                    var runs = Polylines(document.Pages[0]).Select(line => line.Split(' ')).Where(points => points.Length == 20)
                        .Select(points => string.Join(" ", points.Where((point, i) => i % 2 == 0))).ToArray();
                    // Six lines are depth, rate and chest height peaks for each of two runs. Two
                    // distinct x lists mean the three lines of each run share their times.
                    Assert.Equal(6, runs.Length);
                    Assert.Equal(2, runs.Distinct().Count());
                }
            }
            finally
            {
                // Reset even when the test fails, since the flag outlives this test.
                featureInfo.TrueCPRPhysioOnlyViewEnabled = false;
                File.Delete(path);
            }
        }

        /// <summary>The points of each open polyline stroked on the page (m, l..., S).</summary>
        private static string[] Polylines(PdfPage page)
        {
            var lines = new List<string>();
            var line = string.Empty;
            // ContentReader yields the page's content in order; only operators are kept, each with
            // its operands joined into a string.
            foreach (var op in ContentReader.ReadContent(page).OfType<COperator>())
            {
                var points = string.Join(" ", op.Operands.Select(operand => operand.ToString()));
                switch (op.OpCode.Name)
                {
                    // m starts a new polyline at its point.
                    case "m": line = points; break;
                    // l extends only a line already started by m; without one, it clears.
                    case "l": line = line.Length > 0 ? line + " " + points : string.Empty; break;
                    // S strokes the pending line and records it if it has points.
                    case "S": if (line.Length > 0) lines.Add(line); line = string.Empty; break;
                    // Any other operator, such as h closing the path or a fill, drops the pending
                    // line, so only open stroked polylines are returned.
                    default: line = string.Empty; break;
                }
            }
            return lines.ToArray();
        }
    }
}
