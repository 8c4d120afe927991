/*
 * Prints the performance report for the two-run compression episode that TrueCprStatisticsTests
 * builds, saves it as a PDF and checks the printed result. Page text is read through the external
 * pdftotext tool, so pdftotext must be on the path. The stroked polylines of each page are counted
 * with PdfSharp's content reader. Each test instance registers the standard application services
 * in its constructor and restores the defaults in Dispose. The shared collection keeps these tests
 * from running at the same time as other tests that swap the same services.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ObroRo.CSS.Renderer.LNRendererFactory;
using ObroRo.CSS.Renderer.PdfRenderer;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;
using PerformanceReport = ObroRo.TrueCPRPerformanceReport.TrueCPRPerformanceReport;

namespace ObroRo.Tests
{
    /// <summary>
    /// The TrueCPR performance report (028) printed through the PDF renderer (048) for a TrueCPR episode made
    /// the way the TrueCPR converter makes one: a performance page, then the condensed waveforms page that
    /// 022's viewer draws.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class TrueCprPerformanceReportTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the services are registered before every
        /// test and restored after it.
        /// </summary>
        public TrueCprPerformanceReportTests()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        internal static string NewPdfPath()
        {
            // The N form of a new Guid gives 32 hex digits with no hyphens, a name unique enough
            // that tests running at once do not share a file.
            return Path.Combine(Path.GetTempPath(), "obroro-" + Guid.NewGuid().ToString("N") + ".pdf");
        }

        /// <summary>The text of one page, as poppler's pdftotext reads it.</summary>
        internal static string PageText(string path, int page)
        {
            // -f and -l both get the page number, so only that page is read; the trailing - sends
            // the text to standard output.
            var info = new ProcessStartInfo("pdftotext", string.Format("-f {0} -l {0} \"{1}\" -", page, path))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(info))
            {
                // Reading all the output before WaitForExit keeps the child process from blocking
                // on a full pipe.
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        /// <summary>The number of points of each open polyline stroked on each page (m, l..., S).</summary>
        internal static List<List<int>> Polylines(string path)
        {
            var result = new List<List<int>>();
            // Import mode is enough to read each page's content stream.
            using (var document = PdfReader.Open(path, PdfDocumentOpenMode.Import))
            {
                foreach (PdfPage page in document.Pages)
                {
                    var lengths = new List<int>();
                    // Points in the path being built; 0 means no path is open.
                    int points = 0;
                    // Operands are carried inside their operators, so filtering to COperator walks
                    // the drawing instructions in order.
                    foreach (var op in ContentReader.ReadContent(page).OfType<COperator>())
                    {
                        switch (op.OpCode.Name)
                        {
                            // Example: m, l, l, S counts 1, 2, 3 and records 3. An l with no
                            // preceding m is ignored, and any other operator, such as a curve or a
                            // close-path, drops the open path so it is not counted.
                            case "m": points = 1; break;
                            case "l": points = points > 0 ? points + 1 : 0; break;
                            case "S": if (points > 0) lengths.Add(points); points = 0; break;
                            default: points = 0; break;
                        }
                    }
                    // One list per page in page order, so index 1 is the second page.
                    result.Add(lengths);
                }
            }
            return result;
        }

        [Fact]
        public void PrintsThePerformancePageAndTheCondensedWaveforms()
        {
            var report = new PerformanceReport(true);
            report.AttachPDO(TrueCprStatisticsTests.TwoRunsOfCompressions());
            var path = NewPdfPath();
            try
            {
                using (IPdfRenderer renderer = new RendererFactory().CreatePdfRenderer(PdfPageSize.A4))
                {
                    // BeginPrinting returns the page count. A4 is 595 by 842 points, and 806 and
                    // 559 are those sizes less 36.
                    Assert.Equal(2, report.BeginPrinting(renderer, 36, 36, 806, 559));
                    report.PrintPage(renderer, 1);
                    // Needed between the two PrintPage calls, so the waveforms land on a second
                    // page.
                    renderer.NewPage(false);
                    report.PrintPage(renderer, 2);
                    // Saved inside the using block, before the renderer is disposed.
                    renderer.Save(path);
                }

                var performance = PageText(path, 1);
                // These strings match what TrueCprStatisticsTests asserts for the same episode:
                // the compression ratio, the good compressions, and the 12.5 s pause rounded to 13
                // seconds.
                Assert.Contains("00:10 / 00:23 (46%)", performance);
                Assert.Contains("18 / 20 (90%)", performance);
                Assert.Contains("13 seconds", performance);
                Assert.Contains("Compression depth", performance);

                // One 15-minute grid from power-on; the depth and the rate trace each run of ten compressions
                // as one line, broken at the pause.
                var waveforms = PageText(path, 2);
                // The grid's time labels start at the episode's power-on time.
                Assert.Contains("10:00:00", waveforms);
                Assert.Contains("Depth (cm)", waveforms);
                Assert.Equal(4, Polylines(path)[1].Count(points => points == 10));
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary PDF is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void PrintPage_RefusesPagesOutsideTheTwo()
        {
            var report = new PerformanceReport(true);
            report.AttachPDO(TrueCprStatisticsTests.TwoRunsOfCompressions());
            using (IPdfRenderer renderer = new RendererFactory().CreatePdfRenderer(PdfPageSize.A4))
            {
                report.BeginPrinting(renderer, 36, 36, 806, 559);
                // Pages are numbered from 1, so 0 and 3 both fall outside the two pages
                // BeginPrinting reported.
                Assert.Throws<ArgumentOutOfRangeException>(() => report.PrintPage(renderer, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => report.PrintPage(renderer, 3));
            }
        }
    }
}
