using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;

namespace ObroRo.CodeStatDataModel.Abstract
{
    /// <summary>
    /// Root entity (used for classes that correspond to a row in a repository table, or a group of tables).
    /// </summary>
    [Guid("31DC6E95-15B1-4E6E-991B-F73A6F888FAA")]
    [ComDefaultInterface(typeof(IWritableEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1CsDataModel.RootEntity")]
    [ComVisible(true)]
    public abstract class RootEntity : WritableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RootEntity"/> class.
        /// </summary>
        /// <param name="entityTreeManager">Entity tree manager.</param>
        protected RootEntity(IEntityTreeManager entityTreeManager)
            : base(entityTreeManager)
        {
        }
    }
}
