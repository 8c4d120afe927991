/*
 * Declares an empty class whose only constructor does nothing.
 */
namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    public class EntityIdScopeId
    {
        public EntityIdScopeId()
        {
           
        }
    }
}
