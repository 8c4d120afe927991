using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [ComVisible(true)]
    [Guid("9C70409B-8690-40AE-82E1-24EDC479CF87")]
    public enum CDACStatus
    {
        /// <summary>
        /// The implicit values are NotProcessed 0, Successfully 1 and NotApplicable 2. The failure
        /// codes are negative.
        /// </summary>
        NotProcessed,
        Successfully,
        NotApplicable,
        Unexpected = -1,
        InadequateImpedance = -2,
        UnsupportedModel = -3,
        // Named by the case view (005) as a failure to log as a warning; nothing here sets it.
        UncertainRate = -4
    }
}
