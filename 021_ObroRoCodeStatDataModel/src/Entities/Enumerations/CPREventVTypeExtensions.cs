/*
 * Returns true only for UserCreated or VDACGenerated event types.
 */
namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CPREventVTypeExtensions
    {
        public static bool IsEventVPresent(this CPREventVType eventType)
        {
            return eventType == CPREventVType.UserCreated || eventType == CPREventVType.VDACGenerated;
        }
    }
}
