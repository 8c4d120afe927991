/*
 * IDispatch-only list of incident data: Find takes a string, the default member takes an int id,
 * and GetEnumerator is declared as a property, not a method, under the enumerator DispId -4.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("F1DA7F02-CB53-40FC-9C25-08D7561A249E")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IIncidentDataList : ISettingsBag
    {
        IIncidentData Find([In] string incidentDataEnum);

        [DispId(0)]
        IIncidentData this[[In] int id] { get;}

        [DispId(-4)]
        IEnumerator GetEnumerator { get;}

        [DispId(1)]
        int Count { get;}
    }
}
