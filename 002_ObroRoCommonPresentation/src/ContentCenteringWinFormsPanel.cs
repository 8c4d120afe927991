/*
 * WinForms panel that keeps the bounding box of all its child controls centred in its client area
 * by shifting every child by one shared offset. Centring reruns when the client size changes, when
 * a child is added or removed, and when any child's size changes. Each child gets a SizeChanged
 * subscription when added and loses it when removed. On an axis where AutoScroll is on and the
 * content is at least as large as the client area, the content is aligned to zero instead of
 * centred.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObroRo.Common.Presentation
{
   public class ContentCenteringWinFormsPanel : Panel
   {
      public ContentCenteringWinFormsPanel()
      {
         // Double buffering reduces flicker while children are repositioned.
         DoubleBuffered = true;
      }

      protected override void OnClientSizeChanged(System.EventArgs e)
      {
         base.OnClientSizeChanged(e);
         CenterContent();
      }

      protected override void OnControlAdded(ControlEventArgs e)
      {
         base.OnControlAdded(e);
         // Subscribing here, and unsubscribing on removal, makes a child that resizes re-centre
         // the whole group.
         e.Control.SizeChanged += ChildControlSizeChanged;
         CenterContent();
      }

      protected override void OnControlRemoved(ControlEventArgs e)
      {
         base.OnControlRemoved(e);
         e.Control.SizeChanged -= ChildControlSizeChanged;
         CenterContent();
      }

      private void ChildControlSizeChanged(object sender, System.EventArgs e)
      {
         CenterContent();
      }

      private void CenterContent()
      {
         // This resets the scroll displacement
         AutoScrollPosition = new Point(0, 0);

         // An empty panel has nothing to measure, and Min or Max over an empty sequence would
         // throw.
         if (Controls.Count == 0)
         {
            return;
         }

         int deltaX;

         int minX = Controls.Cast<Control>().Min(c => c.Left);
         int maxX = Controls.Cast<Control>().Max(c => c.Right);
         int widthOfContent = maxX - minX;

         // With AutoScroll on, oversized content is moved so its left edge is at 0, keeping all of
         // it reachable by scrolling. Without AutoScroll it is centred and overhangs both sides.
         if ((widthOfContent >= ClientRectangle.Width) && AutoScroll)
         {
            deltaX = -minX;
         }
         else
         {
            Rectangle clientRectangle = ClientRectangle;
            // Example: client width 300 and children spanning 20 to 120 give (300 - 100) / 2 - 20
            // = 80, so the content moves to 100 to 200. Integer division drops an odd leftover
            // pixel.
            deltaX = ((clientRectangle.Width - widthOfContent) / 2) - minX;
         }

         int minY = Controls.Cast<Control>().Min(c => c.Top);
         int maxY = Controls.Cast<Control>().Max(c => c.Bottom);
         int heightOfContent = maxY - minY;

         int deltaY;
         if ((heightOfContent >= ClientRectangle.Height) && AutoScroll)
         {
            deltaY = -minY;
         }
         else
         {
            deltaY = ((ClientRectangle.Height - heightOfContent) / 2) - minY;
         }

         // A zero offset means the content is already placed, so the children are not touched.
         if (deltaX == 0 && deltaY == 0)
         {
            return;
         }

         // Layout is suspended while all children move, and finally resumes it even if a move
         // throws.
         SuspendLayout();
         try
         {
            foreach (Control control in Controls)
            {
               control.Left += deltaX;
               control.Top += deltaY;
            }
         }
         finally
         {
            ResumeLayout();
         }
      }
   }
}
