/*
 * Loads a report definition XML into an object graph once, then edits it in memory and serializes
 * it back to a fresh stream. Three kinds of edit are offered: swapping page width and height,
 * placing a grid of gauge subreports in the body, and resetting column widths of a table nested
 * inside the main table. Every public method changes the same loaded report and returns a new
 * serialization, so edits from earlier calls carry into later ones. Lookups rely on the schema's
 * paired arrays, where an ItemsElementName entry names the Items entry at the same index. Sizes
 * are read from and written as invariant-culture strings with an "in" suffix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CodeStat.Reports.ReportDefinition;
using ObroRo.CodeStat.Reports.Gauges;
using ObroRo.CodeStat.Reports.Gauges.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.CodeStat.Reports.ReportCustomization
{
    /// <summary>
    /// Each instance is bound to one report loaded in its constructor, and that report is the only
    /// one its public methods write back out.
    /// </summary>
    internal class ReportTuner
    {
        #region Fields
        private const string DefaultNamespaceUri = @"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";
        /// <summary>
        /// Mutable report graph shared by all public methods, which each serialize its current
        /// state.
        /// </summary>
        private readonly global::CodeStat.Reports.ReportDefinition.Report _reportContainer;
        #endregion

        #region Ctor
        /// <summary>
        /// The stream must be seekable, because loading rewinds it to position 0 first.
        /// </summary>
        internal ReportTuner(Stream reportContainerStream)
        {
            _reportContainer = LoadContent(reportContainerStream);
        }
        #endregion

        #region Properties
        public double MinColumnWidth { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Deserializes with the report definition namespace as the default, so the root element
        /// must be in that namespace; a root of another type gives null through the as-cast.
        /// </summary>
        private static global::CodeStat.Reports.ReportDefinition.Report LoadContent(Stream reportStream)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(global::CodeStat.Reports.ReportDefinition.Report), DefaultNamespaceUri);
            // Rewinding lets a stream that was just written, or already read, be parsed from its
            // start.
            reportStream.Position = 0;
            return xmlSerializer.Deserialize(reportStream) as global::CodeStat.Reports.ReportDefinition.Report;
        }

        /// <summary>
        /// Uses the same serializer settings as LoadContent, so a saved stream can be loaded again
        /// by this class.
        /// </summary>
        private static Stream SaveConent(global::CodeStat.Reports.ReportDefinition.Report report)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(global::CodeStat.Reports.ReportDefinition.Report), DefaultNamespaceUri);
            MemoryStream result = new MemoryStream();
            xmlSerializer.Serialize(result, report);
            // Rewound so the caller can read the report from the beginning without seeking.
            result.Position = 0;
            return result;
        }

        private static PageType GetReportPage(global::CodeStat.Reports.ReportDefinition.Report report)
        {
            return GetElement<ItemsChoiceType80, PageType>(report.ItemsElementName, report.Items, ItemsChoiceType80.Page);
        }

        private static BodyType GetReportBody(global::CodeStat.Reports.ReportDefinition.Report report)
        {
            return GetElement<ItemsChoiceType80, BodyType>(report.ItemsElementName, report.Items, ItemsChoiceType80.Body);
        }

        /// <summary>
        /// Matches on the exact runtime type, not subclasses; returns null when no ReportItemsType
        /// is present and throws when more than one is.
        /// </summary>
        private static ReportItemsType GetReportItems(IEnumerable<object> items)
        {
            return items.Where(it => it.GetType() == typeof(ReportItemsType)).Cast<ReportItemsType>().SingleOrDefault();
        }

        /// <summary>
        /// Reads the report-level Width string and keeps the text before "in", e.g. "8.5in" gives
        /// 8.5; the value must contain "in".
        /// </summary>
        private static double GetReportWidth(global::CodeStat.Reports.ReportDefinition.Report report)
        {
            string reportPageWidth = GetElement<ItemsChoiceType80, string>(report.ItemsElementName, report.Items, ItemsChoiceType80.Width);
            return Double.Parse(reportPageWidth.Substring(0, reportPageWidth.IndexOf("in")),
                                CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes the first plain string among the body's items as its height, e.g. "2.25in" gives
        /// 2.25, and uses 1.0 when the body has no string item.
        /// </summary>
        private static double GetReportHeight(global::CodeStat.Reports.ReportDefinition.Report report)
        {
            BodyType reportBody = GetReportBody(report);
            string reportHeightString = reportBody.Items.Where(it => it.GetType() == typeof(string)).FirstOrDefault() as string;

            if (reportHeightString != null)
            {
                return Double.Parse(reportHeightString.Substring(0, reportHeightString.IndexOf("in")),
                                    CultureInfo.InvariantCulture);
            }
            else
            {
                return 1.0;
            }
        }

        /// <summary>
        /// Finds the first position of itemType in the element-name list and returns the value at
        /// that same position in the parallel items array. The name must be present, because a
        /// missing name gives index -1; a value of another type comes back as null.
        /// </summary>
        private static TChildReportItem GetElement<T, TChildReportItem>(IEnumerable<T> itemsElementName, object[] reportItems, T itemType)
            where TChildReportItem : class
        {
            List<T> itemsElements = new List<T>(itemsElementName);
            int reportItemsTableIndex = itemsElements.IndexOf(itemType);
            return reportItems[reportItemsTableIndex] as TChildReportItem;
        }

        /// <summary>
        /// Writes into the existing array in place, so the owning object sees the change without
        /// the array being reassigned.
        /// </summary>
        private static void SetElement<T, TChildReportItem>(IEnumerable<T> itemsElementName, object[] reportItems, T itemType, TChildReportItem newItemValue)
            where TChildReportItem : class
        {
            List<T> itemsElements = new List<T>(itemsElementName);
            int reportItemsTableIndex = itemsElements.IndexOf(itemType);
            reportItems[reportItemsTableIndex] = newItemValue;
        }

        /// <summary>
        /// Asks the configuration about every GaugeType value and keeps only the visible ones, each
        /// with its goal flag, scale bounds, range bounds and label interval.
        /// </summary>
        private static IDictionary<GaugeType, GaugeRangeEntityImpl> GetGaugeVisibleTypes(ICPRSummaryReportConfiguration cprSummaryReportConfiguration)
        {
            var visibleGaugeRangeTypes = new Dictionary<GaugeType, GaugeRangeEntityImpl>();

            var potentialGaugeTypes = Enum.GetValues(typeof(GaugeType));

            foreach (var gaugeObj in potentialGaugeTypes)
            {
                GaugeType gaugeType = (GaugeType)gaugeObj;
                ICPRSummaryGaugeConfiguration gaugeConfiguration = cprSummaryReportConfiguration.GetGaugeConfiguration(gaugeType);
                // Hidden gauges get no entry, so they take up no slot in the panel layout.
                if (gaugeConfiguration.IsVisible)
                {
                    visibleGaugeRangeTypes.Add(gaugeType, new GaugeRangeEntityImpl(gaugeConfiguration.IsGoalVisible,
                        gaugeConfiguration.MinScaleValue, gaugeConfiguration.MaxScaleValue, gaugeConfiguration.MinValue,
                        gaugeConfiguration.MaxValue, gaugeConfiguration.LabelInterval));
                }
            }

            return visibleGaugeRangeTypes;
        }

        /// <summary>
        /// Builds one subreport item pointing at the GaugePanel report, placed at the given
        /// rectangle in inches and passed that gauge's type and range settings as string
        /// parameters. DeviceModel is forwarded as an expression that reads the parent report's own
        /// parameter.
        /// </summary>
        private static SubreportType CreateSubReport(GaugeType gaugeType, IGaugeRangeEntity gaugeRangeEntity, RectangleF subReportRect)
        {
            #region Create subreport Parameters
            ParametersType parametersType = new ParametersType
                {
                    Parameter = new ParameterType[]
                        {
                            new ParameterType
                                {
                                    Name = "GaugeType", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { ((int)gaugeType).ToString() }
                                },
                            new ParameterType
                                {
                                    Name = "MinRangeValue", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { gaugeRangeEntity.MinValue.ToString() }
                                },
                            new ParameterType
                                {
                                    Name = "MaxRangeValue", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { gaugeRangeEntity.MaxValue.ToString() }
                                },
                            new ParameterType
                                {
                                    Name = "DeviceModel", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { "=Parameters!DeviceModel.Value" }
                                },
                            new ParameterType
                                {
                                    Name = "GoalVisible", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { gaugeRangeEntity.IsRangeVisible.ToString() }
                                },
                            new ParameterType
                                {
                                    Name = "LowerScaleBound", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { gaugeRangeEntity.MinScaleValue.ToString() }
                                },
                            new ParameterType
                                {
                                    Name = "UpperScaleBound", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { gaugeRangeEntity.MaxScaleValue.ToString() }
                                },
                            new ParameterType
                                {
                                    Name = "LabelInterval", 
                                    ItemsElementName = new ItemsChoiceType5[] { ItemsChoiceType5.Value }, 
                                    Items = new Object[] { gaugeRangeEntity.LabelInterval.ToString() }
                                }
                        }
                };
            #endregion

            #region Create subreport
            // Position and size are written with the invariant culture plus "in", e.g. X = 1.25
            // becomes "1.25in"; the numeric gauge type doubles as the z-index.
            Object[] subReportItems = new Object[]
                {
                    subReportRect.X.ToString(CultureInfo.InvariantCulture) + "in", 
                    subReportRect.Y.ToString(CultureInfo.InvariantCulture) + "in",
                    subReportRect.Width.ToString(CultureInfo.InvariantCulture) + "in",
                    subReportRect.Height.ToString(CultureInfo.InvariantCulture) + "in",
                    (uint)gaugeType,
                    "GaugePanel",
                    parametersType
                };

            // Must stay in the same order as subReportItems, since each name describes the value
            // at the same index.
            ItemsChoiceType16[] subReportItemsElements = new ItemsChoiceType16[]
                {
                    ItemsChoiceType16.Left,
                    ItemsChoiceType16.Top,
                    ItemsChoiceType16.Width,
                    ItemsChoiceType16.Height,
                    ItemsChoiceType16.ZIndex,
                    ItemsChoiceType16.ReportName,
                    ItemsChoiceType16.Parameters
                };

            // The enum name is the subreport name, which stays unique because each gauge type is
            // added at most once.
            SubreportType result = new SubreportType
                {
                    Name = Enum.GetName(typeof(GaugeType), gaugeType),
                    Items = subReportItems,
                    ItemsElementName = subReportItemsElements
                };
            #endregion

            return result;
        }

        private static int GetCountGauges(int countPerLine, int gaugeCount, int lineNumber)
        {
            if (gaugeCount >= (lineNumber * countPerLine))
            {
                return countPerLine;
            }
            else
            {
                int startIndex = (lineNumber - 1) * countPerLine;
                return Math.Min(gaugeCount - startIndex, countPerLine);
            }
        }

        /// <summary>
        /// Ceiling division of gaugeCount by countItemsPerLine: 10 gauges at 4 per line leave
        /// remainder 2 and give 8 / 4 + 1 = 3 lines, 8 gauges give 2, 0 gauges give 0.
        /// </summary>
        private static int CalculateLineCount(int gaugeCount, int countItemsPerLine)
        {
            int remainder = gaugeCount % countItemsPerLine;
            if (remainder != 0)
            {
                return ((gaugeCount - remainder) / countItemsPerLine) + 1;
            }
            else
            {
                return gaugeCount / countItemsPerLine;
            }
        }

        /// <summary>
        /// Both values are read before either is written; writing first would make the second read
        /// return the swapped value.
        /// </summary>
        public Stream ChangeOrientation()
        {
            PageType reportPage = GetReportPage(_reportContainer);
            String pageWidth = GetElement<ItemsChoiceType77, String>(reportPage.ItemsElementName, reportPage.Items, ItemsChoiceType77.PageWidth);
            String pageHeight = GetElement<ItemsChoiceType77, String>(reportPage.ItemsElementName, reportPage.Items, ItemsChoiceType77.PageHeight);
            SetElement(reportPage.ItemsElementName, reportPage.Items, ItemsChoiceType77.PageHeight, pageWidth);
            SetElement(reportPage.ItemsElementName, reportPage.Items, ItemsChoiceType77.PageWidth, pageHeight);
            return SaveConent(_reportContainer);
        }

        /// <summary>
        /// Lays the visible gauges out in rows of 6 for landscape or 4 for portrait, each row
        /// centered across the main report's width, and adds them as subreports to the body's
        /// report items. Gauge size comes from the width and body height of the gauge report read
        /// from gaugeReportStream.
        /// </summary>
        public Stream BuildGaugePanel(Stream gaugeReportStream, ICPRSummaryReportConfiguration cprSummaryReportConfiguration)
        {
            int everyLineItemCount = cprSummaryReportConfiguration.IsReportLandscaped ? 6 : 4;

            IDictionary<GaugeType, GaugeRangeEntityImpl> visibleGaugeTypes = GetGaugeVisibleTypes(cprSummaryReportConfiguration);
            var keysCollection = visibleGaugeTypes.Keys;

            #region Get report elements
            BodyType baseReportBody = GetReportBody(_reportContainer);
            global::CodeStat.Reports.ReportDefinition.Report gaugeReport = LoadContent(gaugeReportStream);

            // Calculating delimeter coordinate, using width of report
            double reportWidth = GetReportWidth(_reportContainer);
            double gaugeReportWidth = GetReportWidth(gaugeReport);
            double gaugeReportHeight = GetReportHeight(gaugeReport);
            // Line count comes from the visible gauge count, so hidden gauges never leave gaps in
            // a row.
            int lineCount = CalculateLineCount(keysCollection.Count(), everyLineItemCount);
            int gaugeCount = keysCollection.Count();
            ReportItemsType baseReportItemContainer = GetReportItems(baseReportBody.Items);
            // A body with no report items gets an empty container, which is attached to the body
            // only if at least one gauge is placed.
            if (baseReportItemContainer == null)
            {
                baseReportItemContainer = new ReportItemsType {Items = new object[0]};
            }
            #endregion

            // Calculation of a place where subreport should be pleced
            double lineSpacing = gaugeReportHeight + 0.5;
            // Rows start 0.5in from the top, and each later row moves down by the gauge height
            // plus 0.5in.
            double topBaseSpacing = 0.5;
            var baseReportItems = baseReportItemContainer.Items.ToList();
            // itemIndex runs through visible gauges in key order, taking one line's worth of
            // consecutive gauges per pass.
            for (int line = 0; line < lineCount; line++)
            {
                int startItemForLine = line * everyLineItemCount;
                int gaugesForLineCount = GetCountGauges(everyLineItemCount, gaugeCount, line + 1);
                // Dividing the width into gauge count + 1 equal steps puts gauge centers at each
                // step; a 10in report with 4 gauges gives steps of 2.5in and centers at 2.5, 5,
                // 7.5 and 10.
                double lineStep = reportWidth / (gaugesForLineCount + 1);
                // The left edge is the center minus half the gauge width, e.g. a 1.5in gauge
                // centered at 2.5in starts at 1.75in.
                double leftShift = lineStep - gaugeReportWidth / 2;
                for (int itemIndex = startItemForLine;
                     itemIndex < startItemForLine + gaugesForLineCount;
                     itemIndex++)
                {
                    GaugeType gaugeType = keysCollection.ElementAt(itemIndex);
                    IGaugeRangeEntity gaugeRangeEntity = visibleGaugeTypes[gaugeType];
                    SubreportType itemContent = CreateSubReport(gaugeType, gaugeRangeEntity, new RectangleF((float)leftShift, (float)topBaseSpacing, (float)gaugeReportWidth, (float)gaugeReportHeight));
                    baseReportItems.Add(itemContent);
                    leftShift += lineStep;
                }
                topBaseSpacing += lineSpacing;
            }
            // With no visible gauges the body is left unchanged, but the report is still
            // serialized and returned.
            if (lineCount > 0)
            {
                baseReportItemContainer.Items = baseReportItems.ToArray();
                var itemsToReport = baseReportBody.Items.ToList();
                // The reference check keeps an existing container from being added to the body a
                // second time; only a newly created one is appended.
                if (!itemsToReport.Any(it => ReferenceEquals(it, baseReportItemContainer)))
                {
                    itemsToReport.Add(baseReportItemContainer);
                }
                baseReportBody.Items = itemsToReport.ToArray();
            }
            return SaveConent(_reportContainer);
        }

        /// <summary>
        /// Sets the column widths of the table nested in the first cell of the main table's second
        /// row. The given widths fill the first columns, and each remaining column gets an equal
        /// share of what is left of the width read from the widthCorrector report.
        /// </summary>
        public Stream CorrectTableWidth(Stream widthCorrector, int visibleColumnCount, double? minColumnWidth,
                                        IEnumerable<double> columnWidths)
        {
            global::CodeStat.Reports.ReportDefinition.Report widthHolder = LoadContent(widthCorrector);
            string correctorWth = GetElement<ItemsChoiceType80, string>(widthHolder.ItemsElementName, widthHolder.Items, ItemsChoiceType80.Width);
            BodyType reportBody = GetReportBody(_reportContainer);
            ReportItemsType reportItems = GetReportItems(reportBody.Items);
            // Single() requires exactly one table among the body's report items, and it throws
            // otherwise.
            TablixType tablix = reportItems.Items.Where(it => it.GetType() == typeof(TablixType)).Cast<TablixType>().Single();
            TablixBodyType body = tablix.Items.Where(it => it is TablixBodyType).Cast<TablixBodyType>().Single();
            TablixRowsType rows = body.Items.Where(it => it is TablixRowsType).Cast<TablixRowsType>().Single();
            // Index 1 selects the second row, whose first cell holds the nested table.
            TablixRowType firstAtLeast0 = rows.Items.Where(it => it is TablixRowType).Cast<TablixRowType>().ElementAt(1);
            TablixCellsType cells = firstAtLeast0.Items.Where(it => it is TablixCellsType).Cast<TablixCellsType>().Single();
            TablixCellType firstCell = cells.Items.Where(it => it is TablixCellType).Cast<TablixCellType>().ElementAt(0);
            CellContentsType data = firstCell.Items.Where(it => it is CellContentsType).Cast<CellContentsType>().Single();
            TablixType innerTablix = GetElement<ItemsChoiceType71, TablixType>(data.ItemsElementName, data.Items, ItemsChoiceType71.Tablix);
            TablixBodyType innerTableBody = innerTablix.Items.Where(it => it is TablixBodyType).Cast<TablixBodyType>().Single();
            TablixColumnsType innerTableColumns = innerTableBody.Items.Where(it => it is TablixColumnsType).Cast<TablixColumnsType>().Single();
            // The width comes from the separate widthCorrector report, not from this report, e.g.
            // "10in" gives 10.
            double tableCorrectorWidth = Double.Parse(correctorWth.Substring(0, correctorWth.IndexOf("in")), CultureInfo.InvariantCulture);

            int newColumnsWidthOffset = visibleColumnCount - columnWidths.Count();
            // With a 10in width, given widths [2, 3] and 5 visible columns, each of the other 3
            // columns gets (10 - 5) / 3 ≈ 1.667in.
            double childSpacing = (tableCorrectorWidth - columnWidths.Sum()) / newColumnsWidthOffset;

            if (minColumnWidth.HasValue)
            {
                // A share larger than minColumnWidth is lowered to it, so with a minimum of 1.5
                // the 1.667 above becomes 1.5; smaller shares stay as computed.
                if (childSpacing > minColumnWidth && minColumnWidth.HasValue)
                {
                    childSpacing = minColumnWidth.Value;
                }
            }

            for (int i = 0; i != innerTableColumns.Items.Length; i++)
            {
                TablixColumnType columnToModify = (TablixColumnType)innerTableColumns.Items[i];
                double tableMemberWidth = childSpacing;
                // Columns with an explicit width keep it; every column past the end of
                // columnWidths gets the computed share.
                if (columnWidths.Count() > i)
                {
                    tableMemberWidth = columnWidths.ElementAt(i);
                }
                // Replaces the column's whole item array with one invariant-culture width string,
                // e.g. "1.5in".
                columnToModify.Items = new String[] { tableMemberWidth.ToString(NumberFormatInfo.InvariantInfo) + "in" };
            }

            // Serializes the whole loaded report, including edits made by any earlier calls on
            // this instance.
            return SaveConent(_reportContainer);
        }
        #endregion
    }
}
