/*
 * Read-only, COM-visible record of one shock within CPR shock pause statistics. The constructor
 * rejects any event that is not a shock or user-entered shock, or that lacks a device or adjusted
 * time. It then copies the shock's times, number and energy. It derives the CPR pause lengths
 * before and after the shock from the neighbouring pause times it is given. Nothing changes after
 * construction.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.CPRShockPauseStatisticsItemEntity")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICPRShockPauseStatisticsItemEntity))]
    [Guid("B17B5F8F-70BC-424E-B041-3431DABE5F9E")]
    public class CPRShockPauseStatisticsItemEntity : Entity, ICPRShockPauseStatisticsItemEntity
    {
        /// <param name="preShock">The device time of the CPR pause that precedes the shock, or <c>null</c>.</param>
        /// <param name="postShock">The device time of the CPR pause that follows the shock, or <c>null</c>.</param>
        internal CPRShockPauseStatisticsItemEntity(ICPRShockPauseStatisticsEntity parentCprShockPauseStatistics, ICaseEventEntity shock, DateTime? preShock, DateTime? postShock) : base(parentCprShockPauseStatistics.RepositorySession)
        {
            // parentCprShockPauseStatistics has already been dereferenced by the base call, so
            // only shock is checked here.
            if (shock == null)
            {
                throw new ArgumentNullException("shock");
            }

            // && binds tighter than ||, so this reads: neither kind of shock, or device time
            // missing, or adjusted time missing.
            if (shock.GetCPRMeaning() != EventCPRMeaning.Shock && shock.GetCPRMeaning() != EventCPRMeaning.UserEnteredShock || !shock.DeviceTime.HasValue || !shock.AdjustedTime.HasValue)
            {
                throw new ArgumentException();
            }

            ParentCPRShockPauseStatistics = parentCprShockPauseStatistics;
            DeviceTime = shock.DeviceTime.Value;
            AdjustedTime = shock.AdjustedTime.Value;
            IEventValueEntity shockNumberSource = shock.Values.ByType(global::ObroRo.Interop.LifenetInterfaceDefs.EventValue.EV_NUMBER_OF_SHOCKS);
            // When the event has no shock-count value, ShockNumber stays the default
            // ComNullableInt; otherwise the raw int is used.
            ShockNumber = shockNumberSource == null ? default(ComNullableInt) : new ComNullableInt(shockNumberSource.ValueInt32Raw);
            // A missing energy value gives 0 here and an empty string for the formatted text.
            Energy = shock.GetInt32EventValueOrDefault(global::ObroRo.Interop.LifenetInterfaceDefs.EventValue.EV_DEFIB_ENERGY, 0);
            FormattedEnergy = shock.GetFormattedEventValueOrDefault(global::ObroRo.Interop.LifenetInterfaceDefs.EventValue.EV_DEFIB_ENERGY, string.Empty);

            if (preShock != null)
            {
                // Both pauses use device time, not adjusted time. Example: a pause at 10:00:05 and
                // a shock at 10:00:12 give a 7 s pre-shock pause. A null argument leaves the pause
                // at its default.
                PreShockPause = (ComNullableTimeSpan)(DeviceTime - preShock.Value);
            }

            if (postShock != null)
            {
                // Example: shock at 10:00:12 and the next pause at 10:00:20 give an 8 s post-shock
                // pause.
                PostShockPause = (ComNullableTimeSpan)(postShock.Value - DeviceTime);
            }
        }

        public ICPRShockPauseStatisticsEntity ParentCPRShockPauseStatistics { get; private set; }

        public DateTime DeviceTime { get; private set; }

        public DateTime AdjustedTime { get; private set; }

        public ComNullableInt ShockNumber { get; private set; }

        public int Energy { get; private set;}

        public ComNullableTimeSpan PreShockPause { get; private set; }

        public ComNullableTimeSpan PostShockPause { get; private set; }

        public string FormattedEnergy { get; private set; }
    }
}
