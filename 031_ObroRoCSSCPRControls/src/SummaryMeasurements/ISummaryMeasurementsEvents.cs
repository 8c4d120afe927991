/*
 * Dispatch-only event interface of the summary measurements control: handlers bind by DispId, and
 * ValueChanged passes the changed item typed as Object.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("ECD08D59-6396-42EF-836C-FBEC4D200A88")]
    public interface ISummaryMeasurementsEvents
    {
        [DispId(301)]
        void ValueChanged(Object summaryMeasurementsItem);

        [DispId(302)]
        void RButtonUp();

        [DispId(303)]
        void RButtonDown();

        [DispId( 304 )]
        void CommentChanged( String commentText );
    }
}
