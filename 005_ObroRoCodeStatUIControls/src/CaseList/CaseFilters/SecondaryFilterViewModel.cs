/*
 * Base class for secondary case-list filters. Each one carries a display name and a filter type
 * fixed in the constructor. By default it offers no report types and no event types.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters {
	using System.Collections.Generic;
	using ObroRo.CodeStatDataModel;
	using ObroRo.CodeStatDataModel.BusinessLogic;
	using codeStat = ObroRo.Interop.LifenetInterfaceDefs;

	public abstract class SecondaryFilterViewModel : FilterViewModel
	{
		private readonly SecondaryFilterType _filterType;

		/// <summary>
		/// Shared read-only empty lists, so the default properties never return null and callers
		/// cannot add to them.
		/// </summary>
		private static readonly IList<codeStat.ReportType> EmptyReportList = new List<codeStat.ReportType>().AsReadOnly();

		private static readonly IList<codeStat.EventType> EmptyEventList = new List<codeStat.EventType>().AsReadOnly();

		protected SecondaryFilterViewModel(string displayName, SecondaryFilterType filterType) :
			base(displayName)
		{
			_filterType = filterType;
		}

		public SecondaryFilterType FilterType { get { return _filterType; } }

		/// <summary>
		/// Subclasses override these two properties to name the report or event types they filter
		/// on.
		/// </summary>
		public virtual IList<codeStat.ReportType> ReportTypes { get { return EmptyReportList; } }

		public virtual IList<codeStat.EventType> EventTypes { get { return EmptyEventList; } }
	}
}
