/*
 * Adds access to a field definition's selection item list and to its default item. The default is
 * set by item text rather than by passing an entity.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("F56F6D17-2FFC-4021-B60D-1DD5A630EE76")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPredefinedFieldDefinitionEntity : IFieldDefinitionEntity
    {
        ISelectionItemList GetSelectionItemList();
        ISelectionItemEntity GetDefaultSelectionItem();
        void SetDefaultSelectionItem(string itemText);
    }
}
