/*
 * Helpers for COM work. They create a COM object from a CLSID string or Guid and cast it to an
 * interface. They enumerate the CLSIDs registered under a component category one at a time through
 * a callback. They also make, and later remove, a temporary file-backed copy of a device episode.
 * GetDeviceEpisodeCopy and DeleteDeviceEpisodeCopy work as a pair: the caller owns the copy and
 * must hand it back for its file to be deleted.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ECGFilterManager.Interop;

namespace ECGFilterManager
{
    internal class ComUtils
    {
        /// <summary>
        /// CLSID of the object that is created and cast to ICatInformation to list the classes in a
        /// category.
        /// </summary>
        private static readonly Guid StdComponentCategoriesMgrId = new Guid("0002e005-0000-0000-c000-000000000046");

        /// <summary>
        /// Category searched by ScanRegisteredFilters, kept as a string and parsed with new Guid
        /// when used.
        /// </summary>
        internal const string CatidEcgFilter = "35D0B116-DA77-42f2-AE70-51B0F0C15A4F";

        #region Internal methods
        /// <summary>
        /// If the created object does not support T, the cast throws. The object is fully released
        /// before the exception is rethrown, so no COM reference is left behind.
        /// </summary>
        internal static T GetComInstance<T>(ref Guid clsId)
            where T : class
        {
            var comType = Type.GetTypeFromCLSID(clsId);
            var obj = Activator.CreateInstance(comType);
            try
            {
                return (T)obj;
            }
            catch
            {
                Marshal.FinalReleaseComObject(obj);
                throw;
            }
        }

        internal static T GetComInstance<T>(string clsId) 
            where T: class
        {
            var clsIdGuid = new Guid(clsId);
            return GetComInstance<T>(ref clsIdGuid);
        }

        internal static IEnumGUID GetEnumGuidInstance(string categoryId)
        {
            var comType = Type.GetTypeFromCLSID(StdComponentCategoriesMgrId);
            var catManager = (ICatInformation)Activator.CreateInstance(comType);

            IEnumGUID enumGuid;
            Guid nullGuid = Guid.Empty,
                catGuid = new Guid(categoryId);
            // Asks for one implemented category and zero required categories, so the result lists
            // the classes registered under this category alone.
            catManager.RemoteEnumClassesOfCategories(1, ref catGuid, 0, ref nullGuid, out enumGuid);
            return enumGuid;
        }

        internal static void EnumComCategory(string categoryId, Action<Guid> action)
        {
            var enumGuid = GetEnumGuidInstance(categoryId);
            Guid clsId;
            uint fetched;
            // Next is asked for one CLSID at a time, and the loop stops at the first call that
            // fetches none. An empty category therefore calls action zero times. An exception from
            // action stops the enumeration and propagates.
            enumGuid.Next(1, out clsId, out fetched);
            while (fetched > 0)
            {
                action(clsId);
                enumGuid.Next(1, out clsId, out fetched);
            }
        }

        internal static IDeviceEpisode GetDeviceEpisodeCopy(IDeviceEpisode deviceEpisode)
        {
            // GetTempFileName creates an empty file and returns its path. The copy is saved over
            // that file, and a new episode object is loaded from it.
            string tempPath = Path.GetTempFileName();
            deviceEpisode.SaveCopyAs(tempPath, false);
            IDeviceEpisode deviceEpisodeCopy = new DeviceEpisodeClass();
            deviceEpisodeCopy.Load(tempPath);
            return deviceEpisodeCopy;
        }

        internal static void DeleteDeviceEpisodeCopy(IDeviceEpisode deviceEpisode)
        {
            if (deviceEpisode == null) return;
            // FileName is read first because the object can't be used after FinalReleaseComObject.
            // The file is deleted last.
            string fileName = deviceEpisode.FileName;
            deviceEpisode.Clear();
            Marshal.FinalReleaseComObject(deviceEpisode);
            File.Delete(fileName);
        }
        #endregion
    }
}
