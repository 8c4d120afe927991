/*
 * Read-only property accessors for the reports pane state. The three time adjustment flags return
 * cached values that the selection and record-change handlers update, along with their change
 * notifications. SelectedReports is the live, writable selection collection, so a binding that
 * edits it fires the same handlers as the commands do.
 */
using System.Collections.ObjectModel;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public partial class ReportsPaneViewModel
    {
        public bool IsReadOnlyMode
        {
            get { return _isReadOnlyMode; }
        }

        public ReadOnlyObservableCollection<ReportSummaryViewModel> ReportViewModels
        {
            get { return _reportViewModelsReadOnly; }
        }

        public ObservableCollectionEx<ReportSummaryViewModel> SelectedReports
        {
            // The collection itself is returned, not a copy, so changes the view makes run the
            // selection handlers.
            get { return _selectedReports; }
        }

        public bool IsNoTimeAdjustmentUsedForSelectedReport
        {
            get { return _isNoTimeAdjustmentUsedForSelectedReport; }
        }

        public bool IsSystemTimeAdjustmentUsedForSelectedReport
        {
            get { return _isSystemTimeAdjustmentUsedForSelectedReport; }
        }

        public bool IsUserTimeAdjustmentUsedForSelectedReport
        {
            get { return _isUserTimeAdjustmentUsedForSelectedReport; }
        }
    }
}
