/*
 * Extension methods that add abilities to SDK report and case-model objects: a device-episode
 * reference taken from the report's data entity, CPR shock-pause statistics, and conversion of
 * basic SDK proxies into their extended counterparts. Every public member except CreateEmptyCase
 * calls SdkObject.EnsureCanUseSdkType for this class before touching data, either directly or
 * through GetOrCreateExtendedProxy. All ToExtendedEntity overloads go through
 * GetOrCreateExtendedProxy. It returns an object that is already extended as it is, and otherwise
 * wraps the matching basic proxy with a factory. CreateEmptyCase builds a case accessor over a
 * SYSALIOFile wrapping a new CaseFileClass.
 */
namespace ObroRo.SDK.Extended.CaseModel {
    #region

    using System;

    using global::Common.FeatureKey.Abstract;

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.ZalleNo;
    using ObroRo.CSS.ToolBox.DebugUtils;
    using ObroRo.Interop.CaseAndDeviceFile;
    using ObroRo.SDK.Attributes;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.CaseModel.DataModelProxy;
    using ObroRo.SDK.CPR.Statistics;
    using ObroRo.SDK.Extended.CaseModel.DataModelProxy;
    using ObroRo.SDK.Utils;

    #endregion

    [Feature(TraitTypeEnum.SdkExtended)]
    public static class CaseModelExtensions {

        #region Report

        /// <summary>
        /// The returned Reference owns the DAL entity's disposable wrapper, and disposing the
        /// Reference disposes that wrapper, so callers must dispose the Reference when they are
        /// done.
        /// </summary>
        public static Reference<ObroRo.Interop.LifenetInterfaceDefs.IDeviceEpisode> CreateDeviceEpisodeReference(this IReport report) {
            SdkObject.EnsureCanUseSdkType(typeof(CaseModelExtensions));
            var entity = report.GetDalEntity<IReportEntity>()
                .CreateDeviceEpisodeReference();
            try {
                return new Reference<Interop.LifenetInterfaceDefs.IDeviceEpisode>(entity.Value, ((IDisposable)entity).Dispose);
            } catch {
                // If building the Reference throws (its constructor rejects a null Value), the
                // wrapper is disposed here and the original exception is rethrown, so the wrapper
                // is not left undisposed.
                DebugHelper.LogExceptions(((IDisposable)entity).Dispose);
                throw;
            }
        }

        /// <summary>
        /// This reads the same HasCPRData flag that GetCprShockPauseStatistics checks, so true here
        /// means that call returns a list instead of null.
        /// </summary>
        public static bool CanGetCprShockPauseStatistics(this IReport report) {
            SdkObject.EnsureCanUseSdkType(typeof(CaseModelExtensions));
            return report.GetDalEntity<IReportEntity>().HasCPRData;
        }

        public static ICprShockPauseStatisticsItemListEx GetCprShockPauseStatistics(this IReport report) {
            SdkObject.EnsureCanUseSdkType(typeof(CaseModelExtensions));
            var dalReport = report.GetDalEntity<IReportEntity>();
            // Without CPR data the result is null, not an empty list, so callers must check for
            // null or call CanGetCprShockPauseStatistics first.
            if (!dalReport.HasCPRData) {
                return null;
            }
            // The list proxy is created with no parent entity, and each item it hands out wraps
            // one statistics item entity.
            return new CprShockPauseStatisticsItemListProxyEx(null, dalReport.CPRData.GetCPRShockPauseStatistics()
                .StatisticsItems);
        }

        #endregion

        #region Accessor methods

        /// <summary>
        /// Each ToExtendedEntity overload pairs an SDK interface with its basic proxy class and
        /// with the extended proxy that wraps it.
        /// </summary>
        public static ICaseEx ToExtendedEntity(this ICase entity) {
            return GetOrCreateExtendedProxy<ICaseEx, CaseProxy>(entity, x => new CaseProxyEx(x));
        }

        public static ICaseEventListEx ToExtendedEntity(this ObroRo.SDK.CaseModel.ICaseEventList entity) {
            return GetOrCreateExtendedProxy<ICaseEventListEx, CaseEventListProxy>(entity, x => new CaseEventListProxyEx(x));
        }

        public static IPatientEx ToExtendedEntity(this IPatient entity) {
            return GetOrCreateExtendedProxy<IPatientEx, PatientProxy>(entity, x => new PatientProxyEx(x));
        }

        #endregion

        public static ICaseEventEx ToExtendedEntity(this ICaseEvent entity) {
            return GetOrCreateExtendedProxy<ICaseEventEx, CaseEventProxy>(entity, x => new CaseEventProxyEx(x));
        }

        public static ICprPeriodStatisticsEx ToExtendedEntity(this ICprPeriodStatistics entity) {
            return GetOrCreateExtendedProxy<ICprPeriodStatisticsEx, CprPeriodStatisticsProxy>(entity, x =>
                new CprPeriodStatisticsProxyEx(x));
        }

        /// <summary>
        /// If entity already implements TInterfaceEx it is returned as it is, so calling
        /// ToExtendedEntity twice never wraps twice. Otherwise entity must be a TProxy. Anything
        /// else, including null, throws ArgumentException with the localized InvalidEntityError
        /// message.
        /// </summary>
        private static TInterfaceEx GetOrCreateExtendedProxy<TInterfaceEx, TProxy>(object entity, Func<TProxy, TInterfaceEx> proxyFactory)
            where TProxy : class {
            SdkObject.EnsureCanUseSdkType(typeof(CaseModelExtensions));
            if (entity is TInterfaceEx) {
                return (TInterfaceEx)entity;
            }
            var proxy = entity as TProxy;
            if (proxy == null) {
                throw new ArgumentException(Resources.LocalizableStrings.InvalidEntityError, "entity");
            }
            return proxyFactory(proxy);
        }

        /// <summary>
        /// Unlike the other public members, this makes no SDK permission check.
        /// </summary>
        public static ICaseAccessor CreateEmptyCase() {
            return new CaseAccessor(new SYSALIOFile(new CaseFileClass(), false));
        }
    }
}
