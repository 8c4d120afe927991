using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// Annotation kinds whose highlighting the continuous viewer switches. The control keys them by
    /// the same annotation event type that AddAnnotation2 receives, the event type.
    /// </summary>
    internal enum AnnotationId
    {
        CPRPause = EventType.CPREvent,
        Shock = EventType.DefibrillatorShock,
        CPRCompressEdit = EventType.CEvent,
        CPRPauseEdit = EventType.VEvent
    }
}
