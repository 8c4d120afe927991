/*
 * Tests the PDF renderer and its table of contents by reading saved files back with PdfSharp, and
 * tests the device-context graphics on a GDI+ bitmap. WriteCaseReport builds a document through
 * IPdfRenderer: each report or section is added, drawn and given its page count. It then calls
 * CreateTableOfContent before Save and returns the temp path. ReadBack opens that file in import
 * mode and flattens the outline into "title@page" strings, with children indented by two spaces.
 * It deletes the file even if reading fails. The last two tests check HIMETRIC mapping and
 * clipping on the PDF graphics, and that DeviceContextGraphics really colours bitmap pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.DeviceContextRenderer;
using ObroRo.CSS.Renderer.LNRendererFactory;
using ObroRo.CSS.Renderer.PdfRenderer;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace ObroRo.Tests
{
    public class PdfRendererTests
    {
        /// <summary>
        /// Draws one report page as a report printer would: a heading, a paragraph that wraps and two lines.
        /// </summary>
        private static void DrawReportPage(IGraphics graphics, string heading)
        {
            // GraphicsUnit.World makes the sizes 12 and 10 count in the drawing's own coordinates
            // rather than in points.
            using (var font = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.World))
            using (var textFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World))
            using (var pen = new Pen(Color.Black, 1))
            using (var format = new StringFormat())
            {
                // Under the default Point mapping, 72 is one inch in from the edge.
                graphics.DrawString2F(heading, font, Brushes.Black, 72, 72);
                graphics.DrawLine4F(pen, 72, 95, 520, 95);
                graphics.DrawStringRect(heading + " compressions per minute, depth and recoil of the whole episode, summed up over every period",
                    textFont, Brushes.Black, new Rect(72, 110, 300, 200), format);
                graphics.DrawLine2Pt(pen, new Point(72, 300), new Point(520, 300));
            }
        }

        /// <summary>
        /// Writes a case report: a one-page summary, then the given entries (section or report name, pages),
        /// each section starting a page; the table of contents goes in after the summary.
        /// </summary>
        private static string WriteCaseReport(params (string Name, bool IsSection, int Pages)[] entries)
        {
            // The file gets a unique name in the temp folder. ReadBack deletes it, so every path
            // written here is expected to reach ReadBack.
            var path = Path.Combine(Path.GetTempPath(), "obroro-" + Guid.NewGuid().ToString("N") + ".pdf");
            IRendererFactory factory = new RendererFactory();
            using (IPdfRenderer renderer = factory.CreatePdfRenderer(PdfPageSize.A4))
            {
                // The summary is a one-page report drawn before any section, so it takes page 1
                // and the contents are inserted after it.
                renderer.AddReport("Case Summary");
                DrawReportPage(renderer.Graphics, "Case Summary");
                renderer.SetReportPageNumber(1);

                foreach (var entry in entries)
                {
                    if (entry.IsSection)
                    {
                        // Calling NewPage before each section gives every section its own page.
                        // Sections that repeat a name are merged in the contents, as the second
                        // test checks.
                        renderer.NewPage(false);
                        renderer.AddReportSection(entry.Name);
                        renderer.SetReportSectionPageNumber(entry.Pages);
                    }
                    else
                    {
                        renderer.AddReport(entry.Name);
                        // A report with zero pages is still added but not drawn, and the contents
                        // leave it out.
                        if (entry.Pages > 0)
                        {
                            DrawReportPage(renderer.Graphics, entry.Name);
                        }
                        renderer.SetReportPageNumber(entry.Pages);
                    }
                }

                // This is called after every entry and before Save, so the contents see all
                // entries and end up in the saved file.
                renderer.CreateTableOfContent();
                renderer.Save(path);
            }
            return path;
        }

        /// <summary>
        /// Reads the saved file back: its page count, and each outline entry as "title@page" with its children.
        /// </summary>
        private static (int PageCount, List<string> Outline) ReadBack(string path)
        {
            try
            {
                // Import mode is enough to read pages and outlines, and nothing is written back.
                using (var document = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                {
                    var pages = document.Pages.Cast<PdfPage>().ToList();
                    var outline = new List<string>();
                    foreach (PdfOutline entry in document.Outlines)
                    {
                        // Page numbers are 1-based positions in the page list. A destination
                        // missing from the list gives IndexOf -1 and so page 0.
                        outline.Add(entry.Title + "@" + (pages.IndexOf(entry.DestinationPage) + 1));
                        // Only one level of children is read; deeper entries would not appear in
                        // the list.
                        outline.AddRange(entry.Outlines.Cast<PdfOutline>().Select(child => "  " + child.Title + "@" + (pages.IndexOf(child.DestinationPage) + 1)));
                    }
                    return (document.PageCount, outline);
                }
            }
            finally
            {
                // The finally block removes the temp file even when opening or reading throws.
                File.Delete(path);
            }
        }

        [Fact]
        public void PdfWithTableOfContents_HasItsPagesAndOutline()
        {
            var path = WriteCaseReport(("CPR", true, 1), ("CPR Report", false, 1), ("Events", true, 1), ("Events Report", false, 1));
            // This counts link annotations by splitting the raw file text; n occurrences give n +
            // 1 pieces. Latin-1 maps each byte to one char, so binary streams cannot break the
            // search.
            var links = File.ReadAllText(path, System.Text.Encoding.GetEncoding("iso-8859-1")).Split(new[] { "/Subtype/Link" }, StringSplitOptions.None).Length - 1;

            var (pageCount, outline) = ReadBack(path);

            // Summary, contents, then one page a section; every contents line links to its page.
            Assert.Equal(4, pageCount);
            // Trace: the summary is page 1 and the contents page 2. The CPR section's NewPage
            // gives page 3, where CPR Report is drawn too. The Events section then starts page 4.
            Assert.Equal(new[] { "Case Summary@1", "Table of Contents@2", "CPR@3", "  CPR Report@3", "Events@4", "  Events Report@4" }, outline);
            // There are four links, one for each section and report line in the contents.
            Assert.Equal(4, links);
        }

        [Fact]
        public void TableOfContents_MergesRepeatedSectionsAndDropsEmptyReports()
        {
            var path = WriteCaseReport(("CPR", true, 1), ("CPR Report", false, 1), ("Empty Report", false, 0),
                                       ("CPR", true, 1), ("Second CPR Report", false, 1));

            var (pageCount, outline) = ReadBack(path);

            // The second CPR section still takes page 4 through its NewPage. The outline keeps a
            // single CPR entry at its first page, with Second CPR Report under it, and leaves out
            // Empty Report, which has zero pages.
            Assert.Equal(4, pageCount);
            Assert.Equal(new[] { "Case Summary@1", "Table of Contents@2", "CPR@3", "  CPR Report@3", "  Second CPR Report@4" }, outline);
        }

        [Fact]
        public void TableOfContents_RunsOverSeveralPages_BookmarksStillHitTheirPages()
        {
            // 35 lines: the first contents page of an A4 page holds 34, the last one goes on a second page.
            var sections = Enumerable.Range(1, 35).Select(i => ("Section " + i, true, 1)).ToArray();
            var path = WriteCaseReport(sections);
            var text = File.ReadAllText(path, System.Text.Encoding.GetEncoding("iso-8859-1"));

            var (pageCount, outline) = ReadBack(path);

            // The page count is one summary page, two contents pages and one page for each of the
            // 35 sections.
            Assert.Equal(1 + 2 + 35, pageCount);
            // Section 1 lands on page 4, not 3, because the contents take pages 2 and 3. Section i
            // therefore lands on page 3 + i.
            Assert.Equal(new[] { "Case Summary@1", "Table of Contents@2" }.Concat(Enumerable.Range(1, 35).Select(i => "Section " + i + "@" + (3 + i))), outline);
            // Two contents pages, each with its own links.
            Assert.Equal(2, text.Split(new[] { "/Annots" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void TableOfContents_WithOnlyTheSummary_AddsNoPageOrOutline()
        {
            // With no entries, the table of contents adds neither a page nor an outline, not even
            // one for the summary.
            var (pageCount, outline) = ReadBack(WriteCaseReport());

            Assert.Equal(1, pageCount);
            Assert.Empty(outline);
        }

        [Fact]
        public void PdfGraphics_HimetricMapsDeviceToLogicalUnits_AndRestoreDropsTheClip()
        {
            using (IPdfRenderer renderer = new RendererFactory().CreatePdfRenderer(PdfPageSize.Letter))
            {
                var graphics = renderer.Graphics;
                // The state is saved before the map mode and clip change, so Restore can bring
                // back Point mode and the unclipped state.
                var state = graphics.Save();
                graphics.SetMapMode(MappingModes.Himetric);
                // One inch is 72 points or 2540 HIMETRIC units, with y going up.
                var rect = new Rect(72, 72, 540, 300);
                graphics.DevicePtsToLogicPtsRect(ref rect);
                // Worked through: 72 points is 1 inch, or 2540, with y negated. 540 points is 7.5
                // inches, or 19050. 300 points is 10583.3, which becomes 10583 and then -10583.
                Assert.Equal(new[] { 2540, -2540, 19050, -10583 }, new[] { rect.Left, rect.Top, rect.Right, rect.Bottom });

                graphics.Clip = new Region(new Rectangle(72, 200, 200, 100));
                // In HIMETRIC the clip spans x from about 2540 to 9596 and y from about -7056 to
                // -10583. A rectangle at y -8000 falls inside it, one at y -1000 (about 28 points
                // down) does not.
                Assert.True(graphics.RectVisible(new Rect(3000, -8000, 3100, -8100)));
                Assert.False(graphics.RectVisible(new Rect(3000, -1000, 3100, -1100)));

                graphics.Restore(state);
                Assert.Equal(MappingModes.Point, graphics.MapMode);
                // Back in Point mode with no clip, a rectangle near the top counts as visible
                // again.
                Assert.True(graphics.RectVisible(new Rect(72, 20, 100, 40)));
            }
        }

        [Fact]
        public void DeviceContextGraphics_DrawsIntoABitmap()
        {
            using (var bitmap = new Bitmap(40, 20))
            {
                // Every drawing object is disposed inside this inner block, before the bitmap's
                // pixels are read.
                using (var bitmapGraphics = Graphics.FromImage(bitmap))
                using (IGraphics graphics = new DeviceContextGraphics(bitmapGraphics))
                using (var pen = new Pen(Color.Black, 1))
                {
                    graphics.FillRect(Brushes.White, new Rect(0, 0, 40, 20));
                    graphics.DrawLine4F(pen, 0, 10, 40, 10);
                }

                // Row 3 is covered only by the white fill. Row 10 lies on the black line drawn
                // across y = 10.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(20, 3).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(20, 10).ToArgb());
            }
        }
    }
}
