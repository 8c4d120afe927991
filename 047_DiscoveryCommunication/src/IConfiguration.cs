using System.IO;
using System.Runtime.InteropServices;

namespace Discovery.Communication
{
    /// <summary>
    /// Configuration interface.
    /// </summary>
    [Guid("E876A6ED-86BB-4E44-A1D3-C8A2CAE4005D")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConfiguration
    {
        /// <summary>
        /// Writes the device serial number to the Discovery device.
        /// </summary>
        /// <param name="serialNumber">The device serial number.</param>
        void SetSerialNumber(string serialNumber);

        /// <summary>
        /// Writes the device model to the Discovery device.
        /// </summary>
        /// <param name="modelNumber">The device model.</param>
        void SetDeviceModel(string modelNumber);

        /// <summary>
        /// Writes the hardware version to the Discovery device.
        /// </summary>
        /// <param name="hardwareVersion">The hardware version.</param>
        void SetHardwareVersion(string hardwareVersion);

        /// <summary>
        /// Writes the module contained in the stream to the Discovery device.
        /// </summary>
        /// <param name="stream">The stream containing the module.</param>
        [ComVisible(false)]
        void WriteModule(ModuleType type, Stream stream);

        /// <summary>
        /// Reads the module from the Discovery device into the stream.
        /// </summary>
        /// <param name="stream">The stream to write the compressed module to.</param>
        [ComVisible(false)]
        void ReadModule(ModuleType type, Stream stream);

        /// <summary>
        /// Writes the module contained in the file to the Discovery device.
        /// </summary>
        /// <param name="fileName">The file containing the module.</param>
        void UploadModule(ModuleType type, string fileName);

        /// <summary>
        /// Reads the module from the Discovery device into the file.
        /// </summary>
        /// <param name="fileName">The file to write the compressed module to.</param>
        void DownloadModule(ModuleType type, string fileName);

        /// <summary>
        /// Executes a diagnostic command.
        /// </summary>
        uint[] ExecuteDiagCommand(uint[] request, int timeOut = 500);

        /// <summary>
        /// Executes common protocol command
        /// </summary>
        byte[] SendCommonRequest(byte[] request, int timeOut = 500);
    }
}
