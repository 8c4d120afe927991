/*
 * Erases compression events on a waveform while the user drags across it, working in device time.
 * StartErasing arms the eraser and may record a first position. Each MovePosition then deletes,
 * through WaveformAnnotationHelper.DeleteCEvent, every compression between the previous and the
 * new position, and StopErasing erases the last segment and disarms. Calls made while not erasing
 * are ignored.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    internal class CEventEraser
    {
        private readonly WaveformAnnotationHelper _annotationHelper;
        private bool _isErasing;
        private DateTime? _lastPositionDeviceTime;

        public CEventEraser(WaveformAnnotationHelper annotationHelper)
        {
            if (annotationHelper == null)
            {
                throw new ArgumentNullException("annotationHelper");
            }

            _annotationHelper = annotationHelper;
        }

        /// <summary>
        /// The two times may come in either order, as when dragging leftward; both ends are
        /// inclusive. SkipWhile/TakeWhile rely on Compressions being ordered by DeviceTime. For
        /// example, positions 10:00:03 and 10:00:01 delete every compression stamped from 10:00:01
        /// through 10:00:03.
        /// </summary>
        private void EraseEvents(DateTime deviceTime1, DateTime deviceTime2)
        {
            DateTime start = deviceTime1 < deviceTime2 ? deviceTime1 : deviceTime2;
            DateTime end = deviceTime1 < deviceTime2 ? deviceTime2 : deviceTime1;
            ObroRo.CodeStatDataModel.Entities.Structures.Compression[] compressions = _annotationHelper.ReportEntity.CPRData.Compressions
                .SkipWhile(c => c.DeviceTime < start)
                .TakeWhile(c => c.DeviceTime <= end)
                .ToArray();
            // The matches were copied into an array first, so the deletions loop over a fixed set
            // rather than over the live sequence.
            foreach (var compression in compressions)
            {
                _annotationHelper.DeleteCEvent(compression.DeviceTime);
            }
        }

        /// <summary>
        /// Calls to this method, including evaluation of their arguments, are compiled only when
        /// the TRACE_STATE symbol is defined.
        /// </summary>
        [Conditional("TRACE_STATE")]
        private void TraceState(string format, params object[] p)
        {
            string message = string.Format("{0}({1}): {2}", GetType().Name, GetHashCode(), string.Format(format, p));
            Trace.WriteLine(message);
        }

        public bool IsErasing { get { return _isErasing; } }

        /// <summary>
        /// Without a starting position, the first MovePosition only records where the pointer is
        /// and erases nothing.
        /// </summary>
        public void StartErasing(DateTime? positionDeviceTime = null)
        {
            TraceState("StartErasing");
            _isErasing = true;
            _lastPositionDeviceTime = positionDeviceTime;
        }

        public void MovePosition(DateTime positionDeviceTime)
        {
            if (_isErasing)
            {
                TraceState("MovePosition {0:hh:mm:ss.fff}", positionDeviceTime);
                if (_lastPositionDeviceTime.HasValue)
                {
                    EraseEvents(_lastPositionDeviceTime.Value, positionDeviceTime);
                }
                _lastPositionDeviceTime = positionDeviceTime;
            }
        }

        public void StopErasing(DateTime? positionDeviceTime = null)
        {
            if (_isErasing)
            {
                TraceState("StopErasing");
                // The final segment is erased only when both the last and the final positions are
                // known; the state is then reset so a later StartErasing begins fresh.
                if (_lastPositionDeviceTime.HasValue && positionDeviceTime != null)
                {
                    EraseEvents(_lastPositionDeviceTime.Value, positionDeviceTime.Value);
                }
                _isErasing = false;
                _lastPositionDeviceTime = null;
            }
        }
    }
}
