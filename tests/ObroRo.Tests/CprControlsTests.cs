/*
 * Shows the CPR period table and the trend control in a real form, then pumps pending window
 * messages with Application.DoEvents so they lay out and paint. After that it checks their size,
 * cell text and pixels. The table test fills three rows two minutes apart and switches the time
 * column from clock time to time elapsed since BOSDate. The trend test fills six per-minute values
 * between SuspendControlLayout and ResumeControlLayout, then counts the red bars in a bitmap drawn
 * from the control.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ObroRo.Common.Presentation.Converters;
using ObroRo.CSS.CPRControls.CPRPeriodTable.Controls;
using ObroRo.CSS.CPRControls.Trend.Controls;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The CPR controls (031) as a host shows them in a window under Xvfb: the CPR period table and the trend.
    /// </summary>
    public class CprControlsTests
    {
        /// <summary>
        /// One fixed start makes every expected time exact: row i of the table begins at Start plus
        /// 2·i minutes, and trend value i lies at Start plus i minutes.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2021, 3, 4, 10, 0, 0);

        [Fact]
        public void PeriodTable_ShowsItsPeriodsAndTheirTimes()
        {
            using (var form = new Form { Width = 600, Height = 400 })
            {
                var table = new CPRPeriodTableCtrl();
                form.Controls.Add(table);
                table.Title = "CPR periods";
                // The three column widths add up to 240, and the width check below expects the
                // control one pixel wider than that sum.
                table.AddColumn().Width = 60;
                table.AddColumn().Width = 100;
                table.AddColumn().Width = 80;
                for (int i = 0; i < 3; i++)
                {
                    var row = table.AddRow();
                    // The range is given as OLE automation dates, that is days as a double, each
                    // row spanning one minute.
                    row.SetTimeRange(Start.AddMinutes(2 * i).ToOADate(), Start.AddMinutes(2 * i + 1).ToOADate());
                    row.SetValue(0, (i + 1).ToString());
                    // The cell takes a DateTime; in clock mode it reads back as that time's "T"
                    // long-time string, e.g. row 1 shows Start plus 2 minutes.
                    row.SetValue(1, Start.AddMinutes(2 * i));
                    row.SetValue(2, (100 + 5 * i).ToString());
                }
                // With three visible rows, the height check expects title, column header and
                // exactly three row heights.
                table.VisibleRowCount = 3;
                form.Show();
                // Without processing the queued messages the control would not yet be laid out or
                // painted, and the size and screen checks would fail.
                Application.DoEvents();

                // The control takes the width of its columns and the height of title, header and rows.
                var grid = table.Controls.OfType<DataGridView>().Single();
                Assert.Equal(1 + 60 + 100 + 80, table.Width);
                Assert.Equal(table.Controls.OfType<Label>().Single().Height + grid.ColumnHeadersHeight + 3 * grid.Rows[0].Height, table.Height);
                // Row 1 was given 100 + 5·1 = 105 in its third column.
                Assert.Equal("105", table.Rows.Item(1).GetValue(2));
                Assert.Equal(Start.AddMinutes(2).ToString("T"), table.Rows.Item(1).GetValue(1));

                // With BOSDate at Start, row 2, which begins at Start plus 4 minutes, must show an
                // elapsed time of 4 minutes, formatted as TimeSpanToStringConverter formats it.
                table.BOSDate = Start;
                table.TimeDisplayMode = DisplayTimeMode.DisplayTimeElapsedTime;
                Assert.Equal(TimeSpanToStringConverter.Convert(TimeSpan.FromMinutes(4)), table.Rows.Item(2).GetValue(1));

                // On screen: the cells are painted (dark text pixels in the rows below the header).
                using (var shot = new Bitmap(table.Width, table.Height))
                {
                    using (var graphics = Graphics.FromImage(shot))
                    {
                        // Copying from the screen checks what the form really painted. Only the
                        // grid's part of the control is taken, from grid.Top down, placed at the
                        // bitmap's top left.
                        graphics.CopyFromScreen(table.PointToScreen(new Point(0, grid.Top)), Point.Empty, new Size(table.Width, grid.Height));
                    }
                    // The rows begin ColumnHeadersHeight below the grid's top, so the header is
                    // skipped. Pixels with brightness under 0.3 are counted as text.
                    var dark = Enumerable.Range(0, shot.Width).SelectMany(x => Enumerable.Range(grid.ColumnHeadersHeight, 3 * grid.Rows[0].Height).Select(y => shot.GetPixel(x, y)))
                        .Count(c => c.GetBrightness() < 0.3);
                    Assert.True(dark > 50, dark + " dark pixels");
                }
            }
        }

        [Fact]
        public void Trend_DrawsABarForEachValueInItsTimeline()
        {
            using (var form = new Form { Width = 600, Height = 300 })
            {
                var trend = new TrendControl { Width = 500, Height = 150 };
                form.Controls.Add(trend);
                trend.SuspendControlLayout();
                trend.Title = "Rate";
                trend.StartDeviceTime = Start;
                // Six minutes expressed in days, the OLE duration unit: 6 / 1440 ≈ 0.00417.
                trend.DurationOLE = TimeSpan.FromMinutes(6).TotalDays;
                // The colour is passed as an OLE colour. The pixel test below compares exact ARGB
                // against Color.Red, so only unblended bar pixels count.
                trend.ValueBarColorOLE = ColorTranslator.ToOle(Color.Red);
                trend.SetScale(0, 150);
                // Two CPR periods, from 0 to 2 minutes and from 3 to 5 minutes, each with its own
                // shading.
                trend.AddCPRPeriod(Start, TimeSpan.FromMinutes(2).TotalDays, 1, CPRViewPeriodShading.CPRShadeDefault);
                trend.AddCPRPeriod(Start.AddMinutes(3), TimeSpan.FromMinutes(2).TotalDays, 2, CPRViewPeriodShading.CPRShadeAlternate);
                for (int i = 0; i < 6; i++)
                {
                    // Values at minutes 0 to 5, each pair 20 apart, within the 0 to 150 scale set
                    // above.
                    trend.AddTrendValue(Start.AddMinutes(i), 90 + i, 110 + i);
                }
                trend.ResumeControlLayout();
                form.Show();
                Application.DoEvents();

                Assert.False(trend.NoData);
                using (var bitmap = new Bitmap(trend.Width, trend.Height))
                {
                    trend.DrawToBitmap(bitmap, new Rectangle(0, 0, trend.Width, trend.Height));
                    // A bar ends at its value's time, so the value at the start falls left of the timeline:
                    // five red bars.
                    var redColumns = Enumerable.Range(0, bitmap.Width)
                        .Select(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())).ToArray();
                    // A bar is counted at each red column whose left neighbour is not red, so
                    // touching red columns count as one bar. Bars drawn without a gap between them
                    // would therefore be counted as one.
                    var bars = redColumns.Where((red, x) => red && (x == 0 || !redColumns[x - 1])).Count();
                    Assert.Equal(5, bars);
                }
            }
        }
    }
}
