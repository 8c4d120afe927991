/*
 * File accessor for device episode data. Capturing creates a DeviceEpisodeClass and loads it from
 * FilePath. Releasing clears it and frees the COM object. Saving either copies the file on disk or
 * has the loaded episode write itself. The choice depends on whether a value is loaded and, for
 * copies, whether PendingChanges has the ValueHasChanges flag.
 */
#region Using

using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion Using

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors
{
    public class DeviceEpisodeFileAccessor : FileAccessor<IDeviceEpisode>
    {
        #region Construction

        public DeviceEpisodeFileAccessor(string filePath, bool deleteFileOnDisposeOrFinalize)
            : base(filePath, deleteFileOnDisposeOrFinalize)
        {
        }

        public DeviceEpisodeFileAccessor(string filePath, IDeviceEpisode value, bool deleteFileOnDisposeOrFinalize)
            : base(filePath, value, deleteFileOnDisposeOrFinalize)
        {
        }

        #endregion Construction

        #region FileAccessor methods

        protected override IDeviceEpisode OnCaptureValue()
        {
            var fileObject = new DeviceEpisodeClass();
            fileObject.Load(FilePath);

            return fileObject;
        }

        protected override void OnReleaseValue(IDeviceEpisode value)
        {
            value.Clear();
            // FinalReleaseComObject drops every runtime-callable wrapper reference at once, so the
            // released value must not be used afterwards.
            if (Marshal.IsComObject(value))
                Marshal.FinalReleaseComObject(value);
        }

        protected override void OnSaveCopy(IDeviceEpisode value, string newName)
        {
            // Without a loaded value, or without the ValueHasChanges flag, the file on disk is
            // copied with Normal attributes instead of being saved through the episode.
            if(value == null || !PendingChanges.IsFlagSet(ValuePendingChanges.ValueHasChanges))
            {
                FileHelper.CopyWithoutAttributes(FilePath, newName, true, System.IO.FileAttributes.Normal);
            }
            else
            {
                value.SaveCopyAs(newName, false);
            }
        }

        protected override void OnSaveAs(IDeviceEpisode value, string fileName)
        {
            if(value == null)
            {
                FileHelper.CopyWithoutAttributes(FilePath, fileName, true, System.IO.FileAttributes.Normal);
            }
            else
            {
                value.SaveAs(fileName, false);
            }

            // Only the previous file is queued for deletion, and only when it was marked for
            // delete on final release.
            if(DeleteFileOnFinalRelease)
            {
                TryDeleteAsync(FilePath);
            }
            // From here on the accessor points at the new file. Clearing the flag keeps that file
            // from being deleted when the accessor is disposed.
            DeleteFileOnFinalRelease = false;
            FilePath = fileName;
        }

        #endregion FileAccessor methods
    }
}
