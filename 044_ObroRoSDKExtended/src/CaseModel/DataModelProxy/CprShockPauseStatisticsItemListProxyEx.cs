/*
 * Read-only SDK view of CPR shock-pause statistics items. Indexing wraps the entity at that
 * position in a CprShockPauseStatisticsItemProxyEx, and Count reports the underlying list's count.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.CaseModel.DataModelProxy;

    #endregion

    internal class CprShockPauseStatisticsItemListProxyEx : SdkCollectionProxy<ICPRShockPauseStatisticsItemsList, ICPRShockPauseStatisticsItemEntity,
        ICprShockPauseStatisticsItemEx>, ICprShockPauseStatisticsItemListEx {

        #region `Ctors

        public CprShockPauseStatisticsItemListProxyEx(ISdkEntity parent, ICPRShockPauseStatisticsItemsList list) : base(parent, list, (p, i) => new CprShockPauseStatisticsItemProxyEx(p, i)) { }

        #endregion

        #region Properties

        public ICprShockPauseStatisticsItemEx this[int index] {
            // Index range checks are left to the underlying collection.
            get { return GetProxy(Collection[index]); }
        }

        public int Count {
            get { return Collection.Count; }
        }

        #endregion
    }
}
