/*
 * Gives the shared base for elements drawn on the periodic quick view timeline, plus a cache of
 * icon bitmaps. An element holds a time and the layout passed to SetLayout: the period lines, the
 * line width in pixels and the duration one full line covers. Any change to the time or the layout
 * calls OnChanged, which finds the line holding the time and caches the visibility and the X and Y
 * offsets. Subclasses implement Draw and read those cached values through IsVisible and the offset
 * getters. CprIconFactory loads each bitmap on first access, and Dispose releases whichever were
 * loaded.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.ObjectModel;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
    internal class CprIconFactory : IDisposable
    {
        private Bitmap _shock;
        private Bitmap _analysis;

        public Bitmap Shock
        {
            get
            {
                // The bitmap is loaded from resources on first access and reused after that;
                // Dispose sets the field back to null, so the next access loads it again.
                return _shock ?? (_shock = Resources.Images.Shock);
            }
        }

        public Bitmap Analysis
        {
            get
            {
                return _analysis ?? (_analysis = Resources.Images.Analysis);
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            DisposeBitmap(ref _shock);
            DisposeBitmap(ref _analysis);
        }

        /// <summary>
        /// The field is passed by reference so it can be set to null after disposal; a second
        /// Dispose then does nothing and the getters can reload.
        /// </summary>
        private static void DisposeBitmap(ref Bitmap bmp)
        {
            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
        }

        #endregion
    }

    internal abstract class CPRPeriodicQuikViewElement : ICPRPeriodicQuikViewElement
    {
        #region ICPRPeriodicQuikViewElement Members

        public abstract void Draw(Graphics gr, CprIconFactory cprIconFactory);

        public virtual void SetLayout(System.Collections.ObjectModel.ReadOnlyCollection<CPRQuikViewPeriodLine> lines, int lineWidth, TimeSpan fullLineDuration)
        {
            _lines = lines;
            _lineWidth = lineWidth;
            _fullLineDuration = fullLineDuration;
            OnChanged();
        }

        public DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                OnChanged();
            }
        }

        #endregion

        #region Protected functions

        void UpdateCache()
        {
            if (_lines == null)
            {
                return;
            }
            var currVisRow = 0;
            foreach (var line in _lines)
            {
                // Reset on every pass, so a time that falls in no line leaves the element
                // invisible; the offsets then keep their previous values.
                _visible = false;
                if (_time >= line.StartTime && _time < line.EndTime)
                {
                    // A match on a hidden line still ends the search, but the element stays
                    // invisible.
                    _visible = line.Visible;

                    _offsetY = CPRQuikViewPeriodLine.Height * currVisRow + CPRQuikViewPeriodLine.ZeroLineOffset; // Delta relative to time zero line
                    _offsetX = GetElementOffsetX(_time - line.StartTime); // Delta relative to start time
                    break;
                }
                if (line.Visible)
                {
                    ++currVisRow;
                }
            }
        }

        /// <summary>
        /// Gets value whether the element should be drawn
        /// </summary>
        protected bool IsVisible()
        {
            return _visible;
        }

        /// <summary>
        /// Gets the X-offset of the element
        /// </summary>
        protected float GetElementOffsetX()
        {
            return _offsetX;
        }

        /// <summary>
        /// Gets the X-offset of the element
        /// </summary>
        protected float GetElementOffsetX(TimeSpan timeOffsetOnLine)
        {
            // Scales the time offset by the share of a full line it covers. Example: a 470 px line
            // covering 100 s puts an offset of 10 s at 470 * 0.1 = 47 px.
            return (float)(_lineWidth * (timeOffsetOnLine.TotalSeconds / _fullLineDuration.TotalSeconds));
        }

        /// <summary>
        /// Gets the Y-offset of the element
        /// </summary>
        protected float GetElementOffsetY()
        {
            return _offsetY;
        }

        protected virtual void OnChanged()
        {
            UpdateCache();
        }

        /// <summary>
        /// Draws an icon
        /// </summary>
        protected void DrawIcon(Graphics gr, Image icon, float x, float y, float width, float height)
        {
            // The smoothing mode is restored in finally, so the caller's Graphics setting survives
            // even if DrawImage throws.
            var origSmoothingMode = gr.SmoothingMode;

            try
            {
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                gr.DrawImage(icon, x, y, width, height);
            }
            finally
            {
                gr.SmoothingMode = origSmoothingMode;
            }
        }

        #endregion

        #region Protected data members

        /// <summary>
        /// Time covered by one full line width; it is the divisor in GetElementOffsetX.
        /// </summary>
        protected TimeSpan _fullLineDuration;
        protected int _lineWidth = 1;
        protected DateTime _time;

        protected ReadOnlyCollection<CPRQuikViewPeriodLine> _lines;

        // Cached values
        protected bool _visible;

        /// <summary>
        /// Cached pixel offsets from the last UpdateCache that found a matching line.
        /// </summary>
        protected float _offsetY;
        protected float _offsetX;

        #endregion
    }
}
