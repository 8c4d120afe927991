/*
 * Event data pairing a report with a DeviceTime value; the constructor sets both, and they cannot
 * be changed afterwards.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView
{
    public class NavigateToContinuousReportEventArgs : EventArgs
    {
        public IReportEntity ReportEntity { get; private set; }
        public DateTime DeviceTime { get; private set; }


        /// <summary>
        /// Neither argument is checked, so a null report passes through as is.
        /// </summary>
        public NavigateToContinuousReportEventArgs(IReportEntity reportEntity, DateTime deviceTime)
        {
            this.ReportEntity = reportEntity;
            this.DeviceTime = deviceTime;
        }
    }
}
