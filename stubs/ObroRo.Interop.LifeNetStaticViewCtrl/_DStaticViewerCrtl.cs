// Stand-in for ObroRo.Interop.LifeNetStaticViewCtrl (interop of the native static waveform viewer ActiveX control,
// not available here): the control's event interface, which the AxStaticViewCtrl wrapper's sink (009) implements.
namespace ObroRo.Interop.LifeNetStaticViewCtrl
{
    public interface _DStaticViewerCrtl
    {
        void CalibrationRequest();
        void RButtonUp();
        void LButtonUp();
        void KeyDown(object vntChar, object vntFlag);
    }
}
