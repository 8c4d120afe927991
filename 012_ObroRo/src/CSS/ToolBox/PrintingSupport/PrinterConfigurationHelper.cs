using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroRo.CSS.ToolBox.PrintingSupport
{
    public static class PrinterConfigurationHelper
    {
        /// <summary>
        /// Offsets of dmSize and dmDriverExtra in a DEVMODEW (after the 32-character device name
        /// and two version words).
        /// </summary>
        private const int DevModeSizeOffset = 68;
        private const int DevModeDriverExtraOffset = 70;

        /// <summary>
        /// Shows the printer dialog over the owner window on a copy of the settings (new default
        /// settings when none are given). Only OK puts the edited copy in place of the settings.
        /// </summary>
        /// <returns>True when the user clicked OK.</returns>
        public static bool ShowPrinterProperties(IntPtr ownerWindowHandle, ref PrinterSettings printerSettings)
        {
            var editedSettings = (PrinterSettings)(printerSettings ?? new PrinterSettings()).Clone();
            using (var dialog = new PrintDialog { PrinterSettings = editedSettings, UseEXDialog = true })
            {
                var result = ownerWindowHandle != IntPtr.Zero
                    ? dialog.ShowDialog(new OwnerWindow(ownerWindowHandle))
                    : dialog.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return false;
                }
            }

            printerSettings = editedSettings;
            return true;
        }

        /// <summary>
        /// Gives the settings as a DEVMODE block: the public part and the driver's private part.
        /// </summary>
        public static void CopySettingsToDevModeArray(PrinterSettings printerSettings, out byte[] devModeArray)
        {
            var devModeHandle = printerSettings.GetHdevmode(printerSettings.DefaultPageSettings);
            try
            {
                var devMode = GlobalLock(devModeHandle);
                try
                {
                    devModeArray = new byte[Marshal.ReadInt16(devMode, DevModeSizeOffset) + Marshal.ReadInt16(devMode, DevModeDriverExtraOffset)];
                    Marshal.Copy(devMode, devModeArray, 0, devModeArray.Length);
                }
                finally
                {
                    GlobalUnlock(devModeHandle);
                }
            }
            finally
            {
                GlobalFree(devModeHandle);
            }
        }

        /// <summary>
        /// Puts a DEVMODE block into the settings and their default page settings. An empty block
        /// changes nothing.
        /// </summary>
        /// <returns>True when the settings were changed.</returns>
        public static bool CopyDevModeArrayToPrinterSettings(byte[] devModeArray, ref PrinterSettings printerSettings)
        {
            if (devModeArray == null || devModeArray.Length == 0)
            {
                return false;
            }

            var devMode = Marshal.AllocHGlobal(devModeArray.Length);
            try
            {
                Marshal.Copy(devModeArray, 0, devMode, devModeArray.Length);
                printerSettings.SetHdevmode(devMode);
                printerSettings.DefaultPageSettings.SetHdevmode(devMode);
            }
            finally
            {
                Marshal.FreeHGlobal(devMode);
            }

            return true;
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalFree(IntPtr handle);

        private sealed class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
