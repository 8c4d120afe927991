/*
 * Read-only proxy over one CPR shock-pause statistics item that passes its times, shock number,
 * energy and pauses straight through from the entity.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.CaseModel.DataModelProxy;

    #endregion

    internal class CprShockPauseStatisticsItemProxyEx : SdkEntityProxy<ICPRShockPauseStatisticsItemEntity>, ICprShockPauseStatisticsItemEx {

        #region `Ctors

        public CprShockPauseStatisticsItemProxyEx(ISdkEntity parent, ICPRShockPauseStatisticsItemEntity entity) : base(parent, entity) { }

        #endregion



        /// <summary>
        /// DeviceTime and AdjustedTime are both returned as stored, with no conversion between them
        /// here.
        /// </summary>
        public System.DateTime DeviceTime {
            get
            {
                return Entity.DeviceTime;
            }
        }

        public System.DateTime AdjustedTime {
            get
            {
                return Entity.AdjustedTime;
            }
        }

        /// <summary>
        /// The shock number and both pauses are cast to nullable types, so callers must handle null
        /// for each of them.
        /// </summary>
        public System.Nullable<int> ShockNumber {
            get
            {
                return (int?)Entity.ShockNumber;
            }
        }

        public int Energy {
            get
            {
                return Entity.Energy;
            }
        }

        /// <summary>
        /// The formatted text is taken from the entity as it is; it is not built from Energy here.
        /// </summary>
        public string FormattedEnergy {
            get
            {
                return Entity.FormattedEnergy;
            }
        }

        public System.Nullable<System.TimeSpan> PreShockPause {
            get
            {
                return (System.TimeSpan?)Entity.PreShockPause;
            }
        }

        public System.Nullable<System.TimeSpan> PostShockPause {
            get
            {
                return (System.TimeSpan?)Entity.PostShockPause;
            }
        }
    }
}
