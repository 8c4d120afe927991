/*
 * Describes one summary measurement to COM clients. It holds an arbitrary Tag, the label and value
 * text, edit limits through ReadOnly and MaxChars, and its colors and visibility.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("791E0A62-08B3-4763-AE60-1675B912B97F")]
    public interface ISummaryMeasurementsItem
    {
        /// <summary>
        /// Tag is typed Object so a client can attach any value and find the item again through
        /// FindItemByTag.
        /// </summary>
        [DispId(301)]
        Object Tag { get; set; }

        [DispId(302)]
        String Label { get; set; }
        
        [DispId(303)]
        String Value { get; set; }

        [DispId(304)]
        Boolean ReadOnly { get; set; }

        [DispId(305)]
        Int32 MaxChars { get; set; }
        
        /// <summary>
        /// BackColor, LabelColor and ValueColor are integers, like the panel-level colors.
        /// </summary>
        [DispId(306)]
        Int32 BackColor { get; set; }
        
        [DispId(307)]
        Int32 LabelColor { get; set; }

        [DispId(308)]
        Int32 ValueColor { get; set; }

        [DispId(309)]
        Boolean Visible { get; set; }

    }
}     
