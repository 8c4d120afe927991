/*
 * Gives read-only access to a data-model entity; its type parameter is covariant.
 */
namespace ObroRo.SDK.CaseModel
{
    internal interface IDataModelEntityProvider<out TDataModelEntity>
    {
        TDataModelEntity Entity { get; }
    }
}
