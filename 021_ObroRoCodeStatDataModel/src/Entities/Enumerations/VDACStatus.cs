using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("DB3DF15E-671B-4D69-93CC-DD34D110C65D")]
    [ComVisible(true)]
    public enum VDACStatus
    {
        /// <summary>
        /// The implicit values are 0, 1 and 2. The negative members are failure codes.
        /// </summary>
        NotProcessed,
        Successfully,
        NotApplicable,
        Unexpected = -1,
        InadequateCO2 = -2,
        UnsupportedModel = -3,
        // Named by the case view (005) as a failure to log as a warning; nothing here sets it.
        RateWarning = -4
    }
}
