/*
 * Lets a COM client build a summary measurements panel. The client adds items, each returned as an
 * ISummaryMeasurementsItem for further setup, clears them or finds one by tag. It also sets the
 * title, spacing, column count and colors, and the comment area's text, line limit, read-only
 * state and visibility.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid( "BD345759-77D3-4B3F-8B40-B31BCE254898" )]
    public interface ISummaryMeasurements
    {
        [DispId(301)]
        ISummaryMeasurementsItem AddItem();

        [DispId(302)]
        void Clear();

        [DispId(303)]
        String Title { get; set; }

        [DispId(304)]
        Int32 ItemsClearance { get; set; }

        [DispId(305)]
        Int32 ColumnCount { get; set; }

        /// <summary>
        /// Colors are passed as Int32 values rather than System.Drawing.Color, so COM clients can
        /// set them.
        /// </summary>
        [DispId(306)]
        Int32 BackgroundColor { get; set; }

        [DispId(307)]
        Int32 ForegroundColor { get; set; }

        [DispId(308)]
        ISummaryMeasurementsItem FindItemByTag( object tag );

        [DispId(309)]
        String Comments { get; set; }

        [DispId(310)]
        Int32 MaxCommentLinesCount { get; set; }
        
        [DispId( 311 )]
        Boolean CommentReadOnly { get; set; }

        [DispId( 312 )]
        void Invalidate( Boolean invalidateChildren );

        [DispId( 313 )]
        Boolean CommentVisible { get; set; }

    }
}     
