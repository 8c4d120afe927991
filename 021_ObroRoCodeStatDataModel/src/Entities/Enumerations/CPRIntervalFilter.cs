/*
 * Two CPR interval filters whose values 1 and 2 match ValidDataStateFlag and CPRPromptedFlag in
 * CPRSamplePointFlags.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("985C127C-D899-4D8E-89EE-1CC117124006")]
    [ComVisible(true)]
    public enum CPRIntervalFilter
    {
        ValidDataState = 1,
        CPRPrompted = 2
    }
}
