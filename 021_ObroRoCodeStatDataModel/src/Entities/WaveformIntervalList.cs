/*
 * A read-only, COM-visible list of intervals that remembers the sample-points entity it was
 * computed from. The list passed in is kept by reference and not copied, so the caller must not
 * change it afterwards. COM clients enumerate through the explicit
 * IWaveformIntervalList.GetEnumerator, which forwards to the generic enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [Guid("388C6993-44CD-41C4-8494-90C1632D7836")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1CsDataModel.WaveformIntervalList")]
    [ComDefaultInterface(typeof(IWaveformIntervalList))]
    public class WaveformIntervalList : ReadOnlyList<WaveformInterval>, IWaveformIntervalList
    {
        public WaveformIntervalList(ICPRSamplePointsEntity parentCprSamplePoints, List<WaveformInterval> intervals) : base(intervals)
        {
            ParentCPRSamplePoints = parentCprSamplePoints;
        }

        #region COM and CLI interfaces implementation

        #region IEnumerator interface

        IEnumerator IWaveformIntervalList.GetEnumerator()
        {
            // return non-generic version
            return GetEnumerator();
        }

        #endregion

        #region IWaveformIntervalList interface
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public ICPRSamplePointsEntity ParentCPRSamplePoints { get; private set; }
        #endregion

        #endregion
    }
}
