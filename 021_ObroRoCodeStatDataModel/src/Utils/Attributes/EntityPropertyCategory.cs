/*
 * Classifies entity properties by role, such as identifiers, revisions, primary or calculated
 * data, child and parent links, repositories and templates.
 */
namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    public enum EntityPropertyCategory 
    {
        Other,
        Revision,
        InternalRevision,                   
        EntityId,
        ReferencingId,                       
        Primary,
        Calculated,
        PersistentlyCached,
        ChildEntity,
        PartialEntity,
        ChildCollection,
        ParentEntity,
        Repository,
        PrimaryOrCalculatedContextSensitive,
        EntityTreeManager,
        Template
    }

}
