using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    /// <summary>
    ///     Encapsulates IName information
    /// </summary>
    internal class NameProxy : SdkEntityProxy<IPersonNameEntity>, IName
    {
        /// <summary>
        /// Each property reads and writes the wrapped entity directly, with no copy or conversion.
        /// Changes show on the entity at once, and null passes through unchanged.
        /// </summary>
        public NameProxy(ISdkEntity parent, IPersonNameEntity entity)
            : base(parent, entity)
        {
        }

        #region IName Members

        /// <summary>
        ///     Gets or sets first name
        /// </summary>
        public string First
        {
            get { return Entity.FirstName; }
            set { Entity.FirstName = value; }
        }

        /// <summary>
        ///     Gets or sets last name
        /// </summary>
        public string Last
        {
            get { return Entity.LastName; }
            set { Entity.LastName = value; }
        }

        /// <summary>
        ///     Gets or sets middle name
        /// </summary>
        public string Middle
        {
            get { return Entity.MiddleName;}
            set { Entity.MiddleName = value; }
        }
        #endregion
    }
}
