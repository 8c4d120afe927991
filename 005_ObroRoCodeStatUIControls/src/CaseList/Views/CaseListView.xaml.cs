/*
 * Code-behind for a case list whose GridView headers sort the list and whose last column fills the
 * remaining width. A header click builds a new sort descriptor on the CaseListViewModel from the
 * header's CaseField tag. RefreshSortAdorner then moves the sort arrow to the matching header. Two
 * fields track the header and adorner now shown, so the next refresh can remove them. Loaded and
 * DataContextChanged both refresh the arrow and stretch the last column again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ObroRo.CodeStat.Presentation;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;

namespace ObroRo.CodeStat.UI.Controls.CaseList.Views
{
    /// <summary>
    /// Interaction logic for CaseListView.xaml
    /// </summary>
    public partial class CaseListView
    {
        /// <summary>
        /// Lower limit in pixels for the last column when StretchLastColWidth finds little space
        /// left.
        /// </summary>
        const int MinNotesColumnWidth = 65;
                
        public CaseListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set the column width after the sum of the individual column widths.
        /// </summary>
        /// <param name="listView">the host ListView of the GridView</param>
        /// <param name="minWidth">lower limit of the last column</param>
        private static void StretchLastColWidth(ListView listView, int minWidth)
        {
            var gView = listView.View as GridView;
            if (gView == null)
                return;

            int count = gView.Columns.Count;
            // Available width is the list width minus every column but the last, minus a fixed 32.
            // For example, 800 wide with 600 taken gives 168, while 760 taken gives 8, which the
            // Math.Max below raises to the 65 minimum.
            double restWidth = listView.ActualWidth - gView.Columns.Take(count - 1).Sum(x => x.ActualWidth) - 32;
                     
            gView.Columns[gView.Columns.Count - 1].Width = Math.Max(minWidth, restWidth);
        }
         
        private GridViewColumnHeader _lastSortingHeader;
        private SortAdorner _curAdorner;
          
        private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            var head = sender as GridViewColumnHeader;
            var vm = DataContext as CaseListViewModel;
            if (head == null || vm == null)
                return;

            var field = (CaseField)head.Tag;
            // Toggles only on a repeat click of the key column while it sorts ascending; a new
            // column, or the current one already descending, sorts ascending.
            var descending = field == vm.AsyncCaseSortDescriptor.KeyField && !vm.AsyncCaseSortDescriptor.Descending;
            vm.AsyncCaseSortDescriptor = new CaseSortDescriptor(field, descending);
            RefreshSortAdorner();
        }

        private void CaseListControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RefreshSortAdorner();
            StretchLastColWidth(_cases, MinNotesColumnWidth);
        }

        private void CaseListControlLoaded(object sender, RoutedEventArgs e)
        {
            RefreshSortAdorner();
            StretchLastColWidth(_cases, MinNotesColumnWidth);
        }
      
        private void RefreshSortAdorner()
        {
            // The adorner layer comes from the visual tree, so before loading this returns and the
            // Loaded handler repeats the call.
            if (!IsLoaded)
                return;                
   
            var vm = DataContext as CaseListViewModel;
            var gridView = _cases.View as GridView;
            if (vm == null || gridView == null)
                return;
                
            // Remove the previous arrow first so at most one header carries one.
            if (_lastSortingHeader != null && _curAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(_lastSortingHeader);
                layer.Remove(_curAdorner);

                _lastSortingHeader = null;
                _curAdorner = null;
            }

            var headerOpt = gridView.Columns
                .Select(column => new { column, header = column.Header as GridViewColumnHeader })
                .Where(a => a.header != null && a.header.Tag is CaseField && (CaseField)a.header.Tag == vm.AsyncCaseSortDescriptor.KeyField)
                .Select(a => a.header)
                .FirstOrDefault();

            if (headerOpt != null)
            {
                var curAdorner = new SortAdorner(headerOpt, vm.AsyncCaseSortDescriptor.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
                var lastLayer = AdornerLayer.GetAdornerLayer(headerOpt);
                lastLayer.Add(curAdorner);
                _lastSortingHeader = headerOpt;
                _curAdorner = curAdorner;
            }
        }
    }
}
