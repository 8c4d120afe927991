using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract
{
    /// <summary>
    /// 
    ///   
    ///  Provides Directory Conent Case List configuration defaults for reference in case list for localized Patient Report
    ///  
    /// </summary>

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F090564E-918C-482F-B44E-B49D3419B50F")]
    public interface IDirCaseListSettings: ISettingsBag
    {
        /// <summary>
        /// ColumnSettings is changed through its SetColumnWidth; QueryLocation is the only member
        /// assigned directly here.
        /// </summary>
        IColumnSetting ColumnSettings { get;}
        IEnumStringList Folders { get;}
        string QueryLocation { get;set;}
    }
}
