// Part of the Microsoft ReportViewer stand-in: the data an expression sees (data sets, parameters, the current row,
// page numbers).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Reporting.WinForms.Rendering
{
    /// <summary>One DataSet of a definition, with the rows of the data source of the same name.</summary>
    internal sealed class ReportDataSet
    {
        private readonly Dictionary<string, string> _dataFields;

        public ReportDataSet(Dictionary<string, string> dataFields, IList<object> rows)
        {
            _dataFields = dataFields;
            Rows = rows;
        }

        public IList<object> Rows { get; private set; }

        /// <summary>The value of a field (its DataField names the row's property) in a row.</summary>
        public object GetField(object row, string field)
        {
            string member;
            if (!_dataFields.TryGetValue(field, out member))
                member = field;
            return ReadMember(row, member);
        }

        private static object ReadMember(object row, string member)
        {
            if (row == null)
                return null;
            var type = row.GetType();
            var property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance)
                ?? type.GetInterfaces().Select(it => it.GetProperty(member)).FirstOrDefault(it => it != null);
            if (property != null)
                return property.GetValue(row, null);
            var field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
                return field.GetValue(row);
            throw new ReportRenderingException("The data of '" + type.Name + "' has no member '" + member + "'.");
        }

        public static IList<object> RowsOf(object dataSourceValue)
        {
            var rows = dataSourceValue as IEnumerable;
            if (rows == null || dataSourceValue is string)
                return dataSourceValue == null ? new List<object>() : new List<object> { dataSourceValue };
            return rows.Cast<object>().ToList();
        }
    }

    internal sealed class DataScope
    {
        public DataScope(IDictionary<string, ReportDataSet> dataSets, IDictionary<string, IList<string>> parameters)
        {
            DataSets = dataSets;
            Parameters = parameters;
        }

        public IDictionary<string, ReportDataSet> DataSets { get; private set; }

        public IDictionary<string, IList<string>> Parameters { get; private set; }

        /// <summary>The data set of the data region that is being laid out; null outside one.</summary>
        public ReportDataSet CurrentSet { get; private set; }

        /// <summary>The row of CurrentSet that is being laid out; null outside a detail row.</summary>
        public object CurrentRow { get; private set; }

        public int PageNumber { get; private set; }

        public int TotalPages { get; private set; }

        public DataScope WithRow(ReportDataSet dataSet, object row)
        {
            return new DataScope(DataSets, Parameters) { CurrentSet = dataSet, CurrentRow = row, PageNumber = PageNumber, TotalPages = TotalPages };
        }

        public DataScope WithPage(int pageNumber, int totalPages)
        {
            return new DataScope(DataSets, Parameters) { CurrentSet = CurrentSet, CurrentRow = CurrentRow, PageNumber = pageNumber, TotalPages = totalPages };
        }

        public ReportDataSet GetDataSet(string name)
        {
            ReportDataSet dataSet;
            if (!DataSets.TryGetValue(name, out dataSet))
                throw new ReportRenderingException("The report has no data set '" + name + "'.");
            return dataSet;
        }

        /// <summary>
        /// A field outside a detail row reads the first row of the data region's data set, or of the report's only
        /// data set.
        /// </summary>
        public object GetField(string field)
        {
            var dataSet = CurrentSet ?? (DataSets.Count == 1 ? DataSets.Values.First() : null);
            if (dataSet == null)
                throw new ReportRenderingException("The field '" + field + "' is used outside a data region and without a data set scope.");
            var row = CurrentSet != null && CurrentRow != null ? CurrentRow : dataSet.Rows.FirstOrDefault();
            return dataSet.GetField(row, field);
        }
    }
}
