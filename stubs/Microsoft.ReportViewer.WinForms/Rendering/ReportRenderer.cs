// Part of the Microsoft ReportViewer stand-in: lays a report definition out with its data and cuts it into EMF
// pages. Report items served: Textbox, Line, Tablix (columns, static and detail rows, nested items in
// cells) and Subreport (raising SubreportProcessing for its data), with Visibility/Hidden; the page header and footer
// are drawn on every page. An item grows with its content and moves the items below it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms.Rendering
{
    /// <summary>
    /// Lays out the body once and cuts it into pages, then lays header and footer out again for
    /// each page so that Globals give that page's numbers. Unlike Report Viewer, report items other
    /// than Textbox, Line, Tablix and Subreport (such as Rectangle, Image and Chart) draw nothing
    /// and keep only their declared height, and the Tablix column hierarchy is not read.
    /// </summary>
    internal sealed class ReportRenderer
    {
        private const float DefaultPadding = 2f / 72f;
        private const float LineSpacing = 1.2f;

        private readonly IDictionary<string, XDocument> _subreportDefinitions;
        private readonly Func<string, ReportParameterInfoCollection, ReportDataSourceCollection> _processSubreport;

        public ReportRenderer(IDictionary<string, XDocument> subreportDefinitions,
            Func<string, ReportParameterInfoCollection, ReportDataSourceCollection> processSubreport)
        {
            _subreportDefinitions = subreportDefinitions;
            _processSubreport = processSubreport;
        }

        /// <summary>One EMF image a page.</summary>
        public List<byte[]> Render(XDocument definition, ReportDataSourceCollection dataSources,
            IDictionary<string, IList<string>> parameterValues, XElement deviceInfo)
        {
            var root = definition.Root;
            var scope = CreateScope(root, dataSources, parameterValues);
            var page = Child(root, "Page");

            float pageWidth = PageSize(deviceInfo, "PageWidth");
            float pageHeight = PageSize(deviceInfo, "PageHeight");
            float marginLeft = PageSize(deviceInfo, "MarginLeft");
            float marginTop = PageSize(deviceInfo, "MarginTop");
            float marginBottom = PageSize(deviceInfo, "MarginBottom");
            var header = Child(page, "PageHeader");
            var footer = Child(page, "PageFooter");
            float headerHeight = header == null ? 0 : Size(header, "Height");
            float footerHeight = footer == null ? 0 : Size(footer, "Height");
            float bodyHeight = pageHeight - marginTop - marginBottom - headerHeight - footerHeight;

            var body = Child(root, "Body");
            var pages = Paginate(LayoutItems(Child(body, "ReportItems"), scope, 0), bodyHeight);

            var result = new List<byte[]>();
            for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
            {
                var pageScope = scope.WithPage(pageIndex + 1, pages.Count);
                var emf = new EmfWriter(pageWidth, pageHeight);
                if (header != null)
                    Draw(emf, LayoutItems(Child(header, "ReportItems"), pageScope, 0), marginLeft, marginTop);
                foreach (var placed in pages[pageIndex])
                    Draw(emf, placed.Item1, marginLeft, marginTop + headerHeight + placed.Item2);
                if (footer != null)
                    Draw(emf, LayoutItems(Child(footer, "ReportItems"), pageScope, 0), marginLeft, pageHeight - marginBottom - footerHeight);
                result.Add(emf.ToArray());
            }
            return result;
        }

        #region Data

        private DataScope CreateScope(XElement root, ReportDataSourceCollection dataSources, IDictionary<string, IList<string>> parameterValues)
        {
            var dataSets = new Dictionary<string, ReportDataSet>();
            foreach (var dataSet in Descendants(root, "DataSet"))
            {
                var name = (string)dataSet.Attribute("Name");
                var fields = Descendants(dataSet, "Field").ToDictionary(
                    field => (string)field.Attribute("Name"),
                    field => (string)Child(field, "DataField") ?? (string)field.Attribute("Name"));
                var source = dataSources.FirstOrDefault(it => it.Name == name);
                dataSets[name] = new ReportDataSet(fields, ReportDataSet.RowsOf(source == null ? null : source.Value));
            }

            var parameters = new Dictionary<string, IList<string>>();
            foreach (var parameter in Descendants(root, "ReportParameter"))
            {
                var name = (string)parameter.Attribute("Name");
                IList<string> values;
                parameters[name] = parameterValues.TryGetValue(name, out values) ? values : new List<string>();
            }
            return new DataScope(dataSets, parameters);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Lays out the items of a ReportItems element; the bands' tops are relative to the container's top. An item
        /// moves by the growth (or shrinking) of the items that end above it.
        /// </summary>
        private List<Band> LayoutItems(XElement reportItems, DataScope scope, float originX)
        {
            var result = new List<Band>();
            if (reportItems == null)
                return result;

            var placed = new List<Tuple<float, float>>();
            foreach (var item in reportItems.Elements().OrderBy(it => Size(it, "Top")))
            {
                float top = Size(item, "Top");
                float height = Size(item, "Height");
                float shift = placed.Where(it => it.Item1 <= top + 0.001f).Select(it => it.Item2).DefaultIfEmpty(0f).Max();
                float renderedHeight = 0;
                if (!IsHidden(item, scope))
                {
                    var bands = LayoutItem(item, scope, originX + Size(item, "Left"), Size(item, "Width"), height);
                    renderedHeight = bands.Count == 0 ? 0 : bands.Max(band => band.Top + band.Height);
                    foreach (var band in bands)
                    {
                        band.Top += top + shift;
                        result.Add(band);
                    }
                }
                placed.Add(Tuple.Create(top + height, shift + renderedHeight - height));
            }
            return result;
        }

        private List<Band> LayoutItem(XElement item, DataScope scope, float left, float width, float height)
        {
            switch (item.Name.LocalName)
            {
                case "Textbox":
                    return new List<Band> { LayoutTextbox(item, scope, left, width, height) };
                case "Line":
                    {
                        var band = new Band { Height = Math.Max(height, 0) };
                        band.Items.Add(new PageItem { Kind = PageItemKind.Line, X = left, Y = 0, Width = width, Height = height });
                        return new List<Band> { band };
                    }
                case "Tablix":
                    return LayoutTablix(item, scope, left);
                case "Subreport":
                    return LayoutSubreport(item, scope, left, width, height);
                default:
                    return new List<Band> { new Band { Height = height } };
            }
        }

        private Band LayoutTextbox(XElement textbox, DataScope scope, float left, float width, float height)
        {
            var style = Child(textbox, "Style");
            float paddingLeft = StyleSize(style, "PaddingLeft", DefaultPadding);
            float paddingRight = StyleSize(style, "PaddingRight", DefaultPadding);
            float paddingTop = StyleSize(style, "PaddingTop", DefaultPadding);
            float paddingBottom = StyleSize(style, "PaddingBottom", DefaultPadding);

            var band = new Band();
            float y = paddingTop;
            foreach (var paragraph in Descendants(textbox, "Paragraph"))
            {
                var runs = Descendants(paragraph, "TextRun").ToList();
                // The first run that has a Style sets the font size and weight for the whole
                // paragraph, whereas Report Viewer styles each run on its own.
                var runStyle = runs.Select(run => Child(run, "Style")).FirstOrDefault(it => it != null);
                float fontSize = StyleSize(runStyle, "FontSize", 10f / 72f) * 72f;
                bool bold = ((string)Child(runStyle, "FontWeight") ?? string.Empty).Contains("Bold");
                var align = (string)Child(Child(paragraph, "Style"), "TextAlign") ?? "Left";
                var text = string.Concat(runs.Select(run => ReportExpression.ToText(ReportExpression.Evaluate((string)Child(run, "Value"), scope))));
                float lineHeight = fontSize * LineSpacing / 72f;
                // Text breaks only at newline characters. Report Viewer also wraps at the box
                // width and lets CanGrow grow for the wrapped lines.
                foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
                {
                    band.Items.Add(new PageItem
                    {
                        Kind = PageItemKind.Text, X = left + paddingLeft, Y = y, Width = width - paddingLeft - paddingRight,
                        Height = lineHeight, Text = line, FontSize = fontSize, Bold = bold, TextAlign = align
                    });
                    y += lineHeight;
                }
            }
            var canGrow = string.Equals((string)Child(textbox, "CanGrow"), "true", StringComparison.OrdinalIgnoreCase);
            // CanShrink is not read, so a box never gets shorter than its declared height, unlike
            // in Report Viewer.
            band.Height = canGrow ? Math.Max(height, y + paddingBottom) : height;
            AddBorder(band, style, left, 0, width, band.Height);
            return band;
        }

        private List<Band> LayoutTablix(XElement tablix, DataScope scope, float left)
        {
            var dataSetName = (string)Child(tablix, "DataSetName");
            var dataSet = dataSetName == null ? scope.CurrentSet : scope.GetDataSet(dataSetName);
            // A table inside a row of a table over the same data set shows that row only.
            var inRow = dataSet != null && dataSet == scope.CurrentSet && scope.CurrentRow != null;
            var dataRows = dataSet == null ? new List<object>() : inRow ? new List<object> { scope.CurrentRow } : dataSet.Rows;
            var tablixBody = Child(tablix, "TablixBody");
            var columnWidths = Descendants(Child(tablixBody, "TablixColumns"), "TablixColumn").Select(column => Size(column, "Width")).ToList();
            var rows = Descendants(Child(tablixBody, "TablixRows"), "TablixRow").ToList();
            var rowMembers = LeafMembers(Child(Child(tablix, "TablixRowHierarchy"), "TablixMembers"), null).ToList();

            var bands = new List<Band>();
            float top = 0;
            int rowIndex = 0;
            while (rowIndex < rows.Count)
            {
                // The rows under one group member repeat together, once for each data row.
                var group = rowIndex < rowMembers.Count ? rowMembers[rowIndex].Item2 : null;
                int runEnd = rowIndex + 1;
                while (group != null && runEnd < rows.Count && runEnd < rowMembers.Count && rowMembers[runEnd].Item2 == group)
                    runEnd++;
                // Group expressions, filters and sort expressions are not read: a group member
                // repeats once for every data row, in the data set's order. Report Viewer makes
                // one instance for each distinct group value.
                var instances = group != null
                    ? dataRows.Select(row => scope.WithRow(dataSet, row)).ToList()
                    : new List<DataScope> { dataSet == null || inRow ? scope : scope.WithRow(dataSet, null) };
                foreach (var rowScope in instances)
                {
                    for (int index = rowIndex; index < runEnd; index++)
                    {
                        if (index < rowMembers.Count && IsHidden(rowMembers[index].Item1, rowScope))
                            continue;
                        var band = LayoutTablixRow(rows[index], rowScope, left, columnWidths);
                        band.Top = top;
                        top += band.Height;
                        bands.Add(band);
                    }
                }
                rowIndex = runEnd;
            }
            return bands;
        }

        /// <summary>The leaf members of a row hierarchy in order, each with the member whose group repeats it (null for a static row).</summary>
        private static IEnumerable<Tuple<XElement, XElement>> LeafMembers(XElement members, XElement group)
        {
            if (members == null)
                yield break;
            foreach (var member in members.Elements().Where(it => it.Name.LocalName == "TablixMember"))
            {
                var memberGroup = Child(member, "Group") != null ? member : group;
                var children = Child(member, "TablixMembers");
                if (children == null)
                {
                    yield return Tuple.Create(member, memberGroup);
                }
                else
                {
                    foreach (var leaf in LeafMembers(children, memberGroup))
                        yield return leaf;
                }
            }
        }

        private Band LayoutTablixRow(XElement row, DataScope scope, float left, IList<float> columnWidths)
        {
            float rowHeight = Size(row, "Height");
            var band = new Band { Height = rowHeight };
            int column = 0;
            float x = left;
            foreach (var cell in Descendants(Child(row, "TablixCells"), "TablixCell"))
            {
                var contents = Child(cell, "CellContents");
                // ColSpan is not read: each cell takes the width of the column at its own
                // position, whereas Report Viewer lets a cell span several columns.
                float width = columnWidths.ElementAtOrDefault(column);
                var item = contents == null ? null : contents.Elements().FirstOrDefault();
                if (item != null && !IsHidden(item, scope))
                {
                    var itemBands = item.Name.LocalName == "Textbox"
                        ? new List<Band> { LayoutTextbox(item, scope, x, width, rowHeight) }
                        : LayoutItem(item, scope, x, width, rowHeight);
                    foreach (var itemBand in itemBands)
                    {
                        foreach (var pageItem in itemBand.Items)
                        {
                            pageItem.Y += itemBand.Top;
                            band.Items.Add(pageItem);
                        }
                        band.Height = Math.Max(band.Height, itemBand.Top + itemBand.Height);
                    }
                }
                x += width;
                column++;
            }
            return band;
        }

        private List<Band> LayoutSubreport(XElement subreport, DataScope scope, float left, float width, float height)
        {
            var reportName = (string)Child(subreport, "ReportName");
            XDocument definition;
            if (reportName == null || !_subreportDefinitions.TryGetValue(reportName, out definition))
            {
                var message = new Band { Height = height };
                message.Items.Add(new PageItem
                {
                    Kind = PageItemKind.Text, X = left, Y = 0, Width = width, Height = 12f / 72f,
                    Text = "Error: Subreport could not be shown.", FontSize = 10, TextAlign = "Left"
                });
                return new List<Band> { message };
            }

            var parameterValues = new Dictionary<string, IList<string>>();
            foreach (var parameter in Descendants(Child(subreport, "Parameters"), "Parameter"))
            {
                var value = ReportExpression.Evaluate((string)Child(parameter, "Value"), scope);
                parameterValues[(string)parameter.Attribute("Name")] = new List<string> { value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture) };
            }
            var dataSources = _processSubreport(reportName,
                new ReportParameterInfoCollection(parameterValues.Select(it => new ReportParameterInfo(it.Key, it.Value)).ToList()));

            var root = definition.Root;
            var subScope = CreateScope(root, dataSources, parameterValues);
            var body = Child(root, "Body");
            var bands = LayoutItems(Child(body, "ReportItems"), subScope, left);
            float contentHeight = bands.Select(band => band.Top + band.Height).DefaultIfEmpty(0f).Max();
            if (contentHeight < height)
                bands.Add(new Band { Top = contentHeight, Height = height - contentHeight });
            return bands;
        }

        private bool IsHidden(XElement item, DataScope scope)
        {
            var hidden = (string)Child(Child(item, "Visibility"), "Hidden");
            return hidden != null && ReportExpression.ToBoolean(ReportExpression.Evaluate(hidden, scope));
        }

        private static void AddBorder(Band band, XElement style, float x, float y, float width, float height)
        {
            // One Border style applies to all four sides. The per-side TopBorder, BottomBorder,
            // LeftBorder and RightBorder of Report Viewer are not read, nor are border color and
            // width.
            var borderStyle = (string)Child(Child(style, "Border"), "Style");
            if (borderStyle != null && borderStyle != "None")
                band.Items.Add(new PageItem { Kind = PageItemKind.Rectangle, X = x, Y = y, Width = width, Height = height });
        }

        #endregion

        #region Pages

        /// <summary>
        /// Cuts the bands into pages of the body's height: a band that would cross the page end starts the next
        /// page and moves everything after it down as well. Each band comes with its top on its page.
        /// </summary>
        private static List<List<Tuple<Band, float>>> Paginate(IEnumerable<Band> bands, float bodyHeight)
        {
            var pages = new List<List<Tuple<Band, float>>> { new List<Tuple<Band, float>>() };
            float shift = 0;
            float pageStart = 0;
            foreach (var band in bands.OrderBy(it => it.Top))
            {
                float top = band.Top + shift;
                // PageBreak and KeepTogether are not read. A band moves to the next page only when
                // it would cross the page end and fits on one page.
                while (top >= pageStart + bodyHeight)
                {
                    pageStart += bodyHeight;
                    pages.Add(new List<Tuple<Band, float>>());
                }
                if (top + band.Height > pageStart + bodyHeight && top > pageStart && band.Height <= bodyHeight)
                {
                    pageStart += bodyHeight;
                    shift += pageStart - top;
                    top = pageStart;
                    pages.Add(new List<Tuple<Band, float>>());
                }
                pages[pages.Count - 1].Add(Tuple.Create(band, top - pageStart));
            }
            return pages;
        }

        private static void Draw(EmfWriter emf, IEnumerable<Band> bands, float originX, float originY)
        {
            foreach (var band in bands)
                Draw(emf, band, originX, originY + band.Top);
        }

        private static void Draw(EmfWriter emf, Band band, float originX, float originY)
        {
            foreach (var item in band.Items)
            {
                float x = originX + item.X;
                float y = originY + item.Y;
                switch (item.Kind)
                {
                    case PageItemKind.Text:
                        emf.DrawText(item.Text, x, y, item.Width, item.Height, item.FontSize, item.Bold, item.TextAlign);
                        break;
                    case PageItemKind.Line:
                        emf.DrawLine(x, y, x + item.Width, y + item.Height);
                        break;
                    case PageItemKind.Rectangle:
                        emf.DrawRectangle(x, y, item.Width, item.Height);
                        break;
                }
            }
        }

        #endregion

        #region Definition reading

        private static XElement Child(XElement element, string name)
        {
            return element == null ? null : element.Elements().FirstOrDefault(it => it.Name.LocalName == name);
        }

        private static IEnumerable<XElement> Descendants(XElement element, string name)
        {
            return element == null ? Enumerable.Empty<XElement>() : element.Descendants().Where(it => it.Name.LocalName == name);
        }

        private static float Size(XElement element, string name)
        {
            var text = (string)Child(element, name);
            return text == null ? 0 : ToInches(text);
        }

        private static float StyleSize(XElement style, string name, float defaultInches)
        {
            var text = (string)Child(style, name);
            return text == null ? defaultInches : ToInches(text);
        }

        private static float PageSize(XElement deviceInfo, string name)
        {
            return ToInches((string)deviceInfo.Element(name));
        }

        /// <summary>An RDL size ("8.5in", "72pt") in inches.</summary>
        internal static float ToInches(string size)
        {
            size = size.Trim();
            var unit = size.Substring(size.Length - 2).ToLowerInvariant();
            var number = float.Parse(size.Substring(0, size.Length - 2), CultureInfo.InvariantCulture);
            // Only in and pt are known units. Report Viewer also takes cm, mm and pc.
            switch (unit)
            {
                case "in": return number;
                case "pt": return number / 72f;
            }
            throw new ReportRenderingException("The size '" + size + "' has no known unit.");
        }

        #endregion
    }
}
