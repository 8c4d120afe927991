using System;
using System.IO;
using System.Linq;
using ObroRo.CSS.Renderer.LNRendererFactory;
using ObroRo.CSS.Renderer.PdfRenderer;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRViewCtrl;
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
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void DrawsTheEpisodesCompressionsAndTimeScale()
        {
            var episode = TrueCprStatisticsTests.TwoRunsOfCompressions();
            var viewer = new TrueCPRViewer();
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
                    Assert.Equal(TimeSpan.FromSeconds(36 * 6), viewer.GetvisibleWaveformDuration());
                    Assert.True(waveformsHeight > timeScaleHeight && timeScaleHeight > 0);

                    viewer.BeginOfInterval = episode.Report().PowerOnDateTime;
                    viewer.Draw(renderer.Graphics);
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
    }
}
