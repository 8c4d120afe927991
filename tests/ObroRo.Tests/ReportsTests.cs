/*
 * Renders a patient summary and a case's event log to pages and inspects each page as an EMF
 * stream. The constructor registers the CodeStat service set for "Case Review", and Dispose
 * registers the defaults again, so the swap lasts only for one test. The collection attribute
 * keeps these tests from running at the same time as others that use the same services. Each test
 * builds its report data and calls Paginate on the report. It then checks the strings PageTexts
 * pulls from the text records, and the orientation given by the metafile header bounds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using ObroRo.CodeStat.Reports.Reports.CaseReports;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.PatientSummary;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Summary and case reports (025): a patient summary and a case's event log rendered to pages (EMF, one stream
    /// a page) through their report definitions and the ReportViewer stand-in.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class ReportsTests : IDisposable
    {
        public ReportsTests()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void PatientSummary_ShowsTheAgeAndRaceDistributionsAndHidesTheGenderSection()
        {
            var reportData = new PatientsSummaryReportData(false, false, true, new CaseFilter("Last month"), "Organization", "Cases 2020", 12, 5, 1);
            // The DataTables feed the entities through IDataReader, as query results would, with
            // the AgeRange values stored as ints.
            var ages = new DataTable();
            ages.Columns.Add("AgeRange", typeof(int));
            ages.Columns.Add("PatientCount", typeof(int));
            ages.Columns.Add("AverageAge", typeof(int));
            ages.Rows.Add((int)AgeRange.From40To50, 3, 44);
            ages.Rows.Add((int)AgeRange.From60To70, 2, 66);
            var races = new DataTable();
            races.Columns.Add("Race", typeof(string));
            races.Columns.Add("PatientCount", typeof(int));
            races.Rows.Add("Pacific Islander", 5);
            using (var reader = ages.CreateDataReader())
                while (reader.Read())
                    reportData.Add(new PatientsByAgeEntity(reader));
            using (var reader = races.CreateDataReader())
                while (reader.Read())
                    reportData.Add(new PatientsByRaceEntity(reader));
            // This runs once, after every age and race row has been added and before the report is
            // paginated.
            reportData.CompleteDistribution();

            var pages = new PatientSummaryReport(reportData).Paginate().ToList();

            // The summary fits on one page, so its footer must read page 1 of 1.
            var page = Assert.Single(pages);
            var texts = PageTexts(page);
            Assert.Contains(LocalizableStrings.PatientSummary, texts);
            Assert.Contains(LocalizableStrings.SelectionCriteria + " Last month", texts);
            Assert.Contains(AgeRange.From40To50.ToLocalizedString(), texts);
            // 44 is the average age of the 40 to 50 row, and it has to appear as plain text on the
            // page.
            Assert.Contains("44", texts);
            Assert.Contains("Pacific Islander", texts);
            Assert.DoesNotContain(PatientGender.Female.ToLocalizedString(), texts);
            Assert.Contains(string.Format(LocalizableStrings.PageXofY, 1, 1), texts);
            // The page loads as the print handler reads it.
            page.Position = 0;
            using (var metafile = new Metafile(page))
                Assert.True(metafile.GetMetafileHeader().Bounds.Width < metafile.GetMetafileHeader().Bounds.Height);
        }

        [Fact]
        public void EventLog_OfACaseRunsOverTwoLandscapePagesWithTheNoteOfItsEvent()
        {
            var @case = TestData.NewCase(CaseStorageType.CaseStorageFile);
            @case.Incident.UserEnteredIncidentId = "INC-77";
            var start = new DateTime(2020, 3, 4, 10, 0, 0);
            // The test makes 40 events half a minute apart, which is enough to spill onto a second
            // page.
            for (int i = 0; i < 40; i++)
            {
                // 0x3003: the device's initial rhythm event.
                ICaseEventEntity rhythm = @case.Events.CreateNew((EventType)0x3003);
                rhythm.DeviceTime = start.AddSeconds(30 * i);
                // Only the last event carries a note, so finding it on page 2 and not on page 1
                // shows where the last row lands.
                if (i == 39)
                    rhythm.Note = "Last event";
            }

            var pages = new EventLogReport(new EventLogReportData(@case, start)).Paginate().ToList();

            Assert.Equal(2, pages.Count);
            var first = PageTexts(pages[0]);
            var last = PageTexts(pages[1]);
            Assert.Contains(LocalizableStrings.EventLogReport, first);
            // The incident line is checked on the last page, so it must repeat beyond the first
            // page.
            Assert.Contains(LocalizableStrings.IncidentId + ": INC-77", last);
            Assert.Contains("Initial Rhythm", first);
            Assert.Contains("Last event", last);
            Assert.DoesNotContain("Last event", first);
            Assert.Contains(string.Format(LocalizableStrings.PageXofY, 2, 2), last);
            // Landscape: 11 by 8.5 inches.
            pages[1].Position = 0;
            using (var metafile = new Metafile(pages[1]))
                Assert.True(metafile.GetMetafileHeader().Bounds.Width > metafile.GetMetafileHeader().Bounds.Height);
        }

        /// <summary>The strings of the text records (EMR_EXTTEXTOUTW) of an EMF page.</summary>
        private static List<string> PageTexts(Stream page)
        {
            // The cast holds only for pages backed by a MemoryStream. ToArray copies the whole
            // buffer regardless of the stream's position.
            var bytes = ((MemoryStream)page).ToArray();
            var texts = new List<string>();
            // This walks the EMF records. Each record starts with a 4-byte type and a 4-byte size,
            // and the size moves the offset to the next record. The loop stops once fewer than 8
            // bytes remain for a header.
            for (int offset = 0; offset + 8 <= bytes.Length; offset += BitConverter.ToInt32(bytes, offset + 4))
            {
                // 84 is the type of the text records named in the summary; every other record is
                // skipped.
                if (BitConverter.ToInt32(bytes, offset) == 84)
                {
                    // In such a record, offset 44 holds the character count and offset 48 the
                    // string's offset from the record start. The string is UTF-16, so 5 characters
                    // means 10 bytes.
                    int length = BitConverter.ToInt32(bytes, offset + 44);
                    int start = BitConverter.ToInt32(bytes, offset + 48);
                    texts.Add(Encoding.Unicode.GetString(bytes, offset + start, 2 * length));
                }
            }
            return texts;
        }
    }
}
