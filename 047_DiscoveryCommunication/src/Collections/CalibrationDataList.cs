/*
 * Wraps calibration samples in a COM-visible list that DiscoveryDevice.GetCalibrationData fills
 * and returns through ICalibrationDataList.
 */
namespace Discovery.Communication.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Discovery.Communication.Entities;

    [ ComVisible( true ) ]
    [ Guid( "D9DB7819-F794-4D26-9926-7B5870AC5B4F" ) ]
    [ ClassInterface( ClassInterfaceType.None ) ]
    internal class CalibrationDataList : List<CalibrationData>, ICalibrationDataList
    {
        internal CalibrationDataList( int capacity )
            : base( capacity )
        {
        }


        /// <summary>
        /// Hides the generic List enumerator and returns it as a non-generic IEnumerator.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }
    }
}
