/*
 * One entry of an IEnumStringList: a string value callers can edit, paired with a read-only
 * integer Id.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract
{
    [Guid("3AFAE768-316F-4279-896A-4EC3C236B950")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEnumStringItem
    {
        string ItemValue { get; set; }

        int Id { get; }
    }
}
