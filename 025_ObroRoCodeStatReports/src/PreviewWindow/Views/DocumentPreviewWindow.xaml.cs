using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObroRo.CodeStat.Reports.PreviewWindow.Views
{
  /// <summary>
  /// Interaction logic for DocumentPreviewWindow.xaml
  /// </summary>
  public partial class DocumentPreviewWindow
  {
    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentPreviewWindow"/> class.
    /// </summary>
    public DocumentPreviewWindow()
    {
      // Builds the viewer declared in XAML, whose x:Name the Loaded handler looks up.
      InitializeComponent();
    }

    #endregion

    #region OnWindowLoaded Event Handler
    /// <summary>
    /// Handles the Loaded event of the DocumentPreview control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void DocumentPreviewLoaded(object sender, RoutedEventArgs e)
    {
      // The name must match x:Name in the XAML. If it does not match, the lookup returns null and
      // the handler does nothing.
      DocumentViewer viewer = LogicalTreeHelper.FindLogicalNode(this, "_viewer") as DocumentViewer;
      if (viewer != null)
      {
        // OverrideCursor applies application-wide. Setting Arrow here replaces any override cursor
        // still in place when the preview opens.
        Mouse.OverrideCursor = Cursors.Arrow;

        // PART_FindToolBarHost is a named part of the viewer template. A template without that
        // part leaves the find bar as it is.
        ContentControl contentControl = viewer.Template.FindName("PART_FindToolBarHost", viewer) as ContentControl;

        if (contentControl != null)
        {
          // Hide find tool bar.
          contentControl.Visibility = Visibility.Collapsed;
        }
      }
    }
    #endregion
  }
}
