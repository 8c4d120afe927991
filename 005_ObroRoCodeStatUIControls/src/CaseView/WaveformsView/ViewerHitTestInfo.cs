using System;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Interop.LifenetInterfaceDefs;
using PointerState = ObroRo.Interop.LifeNetContViewCtrl.PointerState;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// What lies under the mouse on the continuous viewer: the pointer state, the device time (null
    /// off the waveform), the annotation, channel and lead hit, and whether Ctrl is held.
    /// </summary>
    public class ViewerHitTestInfo
    {
        public PointerState PointerState { get; set; }

        public DateTime? DeviceTime { get; set; }

        public int? EventId { get; set; }

        public RegionId? Channel { get; set; }

        public Lead_Type? LeadType { get; set; }

        public bool IsCtrlPressed { get; set; }
    }
}
