// Stand-in for ObroRo.Interop.LifeNetStaticViewCtrl (interop of the native static waveform viewer ActiveX control,
// not available here): the control's interface, with the members the AxStaticViewCtrl wrapper (009) calls.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetStaticViewCtrl
{
    public interface IStaticViewCtrl
    {
        bool AutoSize { get; set; }
        /// <summary>OLE_COLOR (0x00BBGGRR).</summary>
        uint BackColor { get; set; }
        /// <summary>OLE_COLOR (0x00BBGGRR).</summary>
        uint ForeColor { get; set; }
        /// <summary>Time adjustment in days.</summary>
        double DateTimeAdjustment { get; set; }
        bool ShowName { get; set; }
        /// <summary>OLE_COLOR (0x00BBGGRR).</summary>
        uint GridColor { get; set; }
        ETCO2_UNITS EtCO2Units { get; set; }
        BP_UNITS BPUnits { get; set; }
        SweepSpeed SweepSpeed { get; set; }
        bool DisplayLocation { get; set; }
        bool ShowWatermark { get; set; }
        TEMPERATURE_UNITS TemperatureUnits { get; set; }

        void AttachPDO(object pEpisode);
        void PrintOut(int hDC, short left, short top, bool bFiltered);
        void Refresh();
        void Copy();
        void SetFilter(Lead_Type Type, Filter_ID newVal);
        Filter_ID GetFilter(Lead_Type Type);
        void SetTraceColor(Lead_Type Type, uint color);
        uint GetTraceColor(Lead_Type Type);
    }
}
