namespace ObroRo.SDK.Extended {
    #region

    using System;
    using System.IO;

    using global::Common.FeatureKey.Abstract;

    using ObroRo.ZalleNo;
    using ObroRo.CSS.ToolBox.DebugUtils;
    using ObroRo.ImportingService.Common;
    using ObroRo.SDK.Attributes;

    #endregion

    [Feature(TraitTypeEnum.SdkExtended)]
    public static class DeviceFileConverter {
        /// <summary>
        /// Converts the device data and saves it as a case file at targetSysalio, overwriting any
        /// existing file. The SYSALIOFile is disposed once saving finishes.
        /// </summary>
        public static void Convert(FileSystemInfo deviceData, FileInfo targetSysalio, TimeZoneInfo timeZone = null) {
            SdkObject.EnsureCanUseSdkType(typeof(DeviceFileConverter));
            using (var sysalioFile = new SYSALIOFile(ConverterSelector.Convert(deviceData, timeZone), true)) {
                sysalioFile.CaseFile.SaveAs(targetSysalio.FullName, true);
            }
            // FileInfo caches file state, so refresh it to let the caller see the newly written
            // file.
            targetSysalio.Refresh();
        }

        public static CaseAccessor Convert(FileSystemInfo deviceData, TimeZoneInfo timeZone = null) {
            SdkObject.EnsureCanUseSdkType(typeof(DeviceFileConverter));
            var sysalioFile = new SYSALIOFile(ConverterSelector.Convert(deviceData, timeZone), true);
            // On success the SYSALIOFile passes to the returned accessor. If construction throws, the
            // file is disposed here and the original exception is rethrown.
            try {
                return new CaseAccessor(sysalioFile);
            } catch {
                DebugHelper.LogExceptions(sysalioFile.Dispose);
                throw;
            }
        }
    }
}
