using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// No member is 0, so default(CPREventFilter) matches no named value.
    /// </summary>
    [Guid("827849E2-71D0-47C2-9EA0-D1BA33A0B1F4")]
    [ComVisible(true)]
    public enum CPREventFilter
    {
        // ReSharper disable once InconsistentNaming
        EventsC = 1,
        // ReSharper disable once InconsistentNaming
        EventsV = 2
    }
}
