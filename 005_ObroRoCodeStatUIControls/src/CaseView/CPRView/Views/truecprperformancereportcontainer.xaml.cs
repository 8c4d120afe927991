using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.DeviceContextRenderer;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.Helpers;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRPerformanceReport;
using ObroRo.TrueCPRPerformanceReport.Abstract;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
using Point = System.Windows.Point;
using RectangleF = System.Drawing.RectangleF;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.Views
{
    /// <summary>
    /// Represents a user control that renders TrueCPR report.
    /// </summary>
    public partial class TrueCPRPerformanceReportContainer : CalibratedControl
    {
        #region Public ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="TrueCPRPerformanceReportContainer"/> class.
        /// </summary>
        public TrueCPRPerformanceReportContainer()
        {
            // Loads the XAML, which supplies the PerformanceReportControl element that both
            // overrides use.
            InitializeComponent();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Copies the report content to the clipboard.
        /// </summary>
        protected override void CopyContentToClipboard()
        {
            // Copies the inner control's last rendered bitmap; the clipboard is cleared when
            // nothing has been rendered yet.
            PerformanceReportControl.CopyContentToClipboard();
        }

        /// <summary>
        /// Redraws the report content.
        /// </summary>
        protected override void RedrawContent()
        {
            // Queues a fresh render on the inner control's background renderer instead of drawing
            // on this thread.
            PerformanceReportControl.RedrawContent();
        }

        #endregion
    }
}
