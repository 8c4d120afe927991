/*
 * Declares three writable settings: the population served as an int, and a site id and
 * organization as strings. The entity also carries a revision through IEntityWithRevision.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("5EC94646-E68B-4E96-9233-0FCD0FC453FF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISettingsEntity : IWritableEntity, IEntityWithRevision
    {
        int PopulationServed { get; set; }
        string SiteId { get; set; }
        string Organization { get; set; }
    }
}
