using System;
using System.Collections.Generic;
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// Marks the device episode's events on the grids: a vertical line at each event's time and
    /// its name in the label row of the first grid, clear of that grid's label.
    /// </summary>
    internal class Events
    {
        /// <summary>
        /// Room between an event line or a grid label and the event name.
        /// </summary>
        private const float LabelMargin = 50;

        internal ViewerParameters Parameters { get; set; }

        /// <summary>
        /// Draws the events between begin and end. left is the x of begin, top the y where the
        /// lines start and xFactor the logical width of one second. labelPositions and labelSizes
        /// are the grid labels in layout order; the lines reach the label row of the last one.
        /// </summary>
        internal void Draw(IDeviceEpisode deviceEpisode, double left, double top, DateTime begin, DateTime end, double xFactor,
                           Font font, List<PointF> labelPositions, List<SizeF> labelSizes)
        {
            if (deviceEpisode == null || labelPositions.Count == 0) return;

            var firstLabel = labelPositions[0];
            var firstLabelSize = labelSizes[0];
            var lastLabel = labelPositions[labelPositions.Count - 1];
            var bottom = lastLabel.Y - labelSizes[labelSizes.Count - 1].Height;

            using (var pen = new Pen(Parameters.LabelColor))
            using (var brush = new SolidBrush(Parameters.LabelColor))
            {
                foreach (IEvent deviceEvent in deviceEpisode.Events())
                {
                    if (deviceEvent.DateTime < begin || deviceEvent.DateTime >= end) continue;

                    var x = (float) (left + (deviceEvent.DateTime - begin).TotalSeconds*xFactor);
                    Parameters.Graphics.DrawLine4F(pen, x, (float) top, x, bottom);

                    // The grid label sits at the left of the row: a name that would run into it
                    // starts after it.
                    var labelLeft = x + LabelMargin;
                    if (labelLeft < firstLabel.X + firstLabelSize.Width + LabelMargin)
                    {
                        labelLeft = firstLabel.X + firstLabelSize.Width + LabelMargin;
                    }
                    Parameters.Graphics.DrawString2F(deviceEvent.Type.ToString(), font, brush, labelLeft, firstLabel.Y);
                }
            }
        }
    }
}
