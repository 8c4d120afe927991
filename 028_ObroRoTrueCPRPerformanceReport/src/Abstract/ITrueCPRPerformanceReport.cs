using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.Renderer;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.TrueCPRPerformanceReport.Abstract
{
    /// <summary>
    /// The TrueCPR performance report: a performance page and a page of condensed waveforms for
    /// one device episode.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("4C145BF3-80D2-462E-A62A-C6F2A4F772EF")]
    public interface ITrueCPRPerformanceReport
    {
        double DateTimeAdjustmentDays { get; set; }

        DateTime CompressionsDuration { get; }

        void AttachPDO(IDeviceEpisode episode);

        short BeginPrinting(IRenderer renderer, int top, int left, int bottom, int right);

        void PrintPage(IRenderer renderer, int pageNumber);

        void Draw(IGraphics graphics, int top, int left, int bottom, int right);

        float MeasureCondensedWaveformsSection(IGraphics graphics);
    }
}
