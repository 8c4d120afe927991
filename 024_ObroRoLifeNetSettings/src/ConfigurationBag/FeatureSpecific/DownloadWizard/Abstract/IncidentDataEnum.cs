/*
 * Identifies incident data items, numbered from 0 in declaration order, so Unknown is 0, PatAge 1
 * and IncID 7.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("2658F738-782A-42F2-8273-641A6D865D2D")]
    [ComVisible(true)]
    public enum IncidentDataEnum
    {
        Unknown,
        PatAge,
        Pat1stName,
        PatLastName,
        PatLoc,
        PatID,
        PatSex,
        IncID,
    }
}
