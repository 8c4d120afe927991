/*
 * Builds the list of serial ports from the COM device names that Windows reports plus a port name
 * configured in the registry. Reload clears the list and adds the system ports. It then appends
 * the registry port unless an entry with the same name and description is already there, and sorts
 * the result by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    internal class SerialPortList : PortInfoList
    {
        [DllImport("kernel32.dll", EntryPoint = "QueryDosDeviceW")]
        private static extern int QueryDosDeviceW(string lpDeviceName, IntPtr lpTargetPath, uint ucchMax);

        private const string Com = "COM";

        public override void Reload()
        {
            base.Reload();

            AddRange(GetSystemPorts());

            IEnumerable<IPortInfo> overridenPorts = GetOverriddenPorts(RootKeys.LocalMachine);

            foreach (IPortInfo port in overridenPorts)
            {
                // Name and description are both compared without regard to case, so an override
                // "com3" with the same label is not added next to a system "COM3".
                if (Find(item => string.Compare(item.PortName, port.PortName, true) == 0 && string.Compare(item.Description, port.Description, true) == 0) == null)
                {
                    Add(port);
                }
            }

            Sort(ComparePorts);
        }

        /// <summary>
        /// Uses string order, not numeric order: "COM10" sorts before "COM2" because '1' comes
        /// before '2'.
        /// </summary>
        private static int ComparePorts(IPortInfo lhs, IPortInfo rhs)
        {
            return string.Compare(lhs.PortName, rhs.PortName);
        }

        private static IEnumerable<IPortInfo> GetOverriddenPorts(RootKeys rootKey)
        {
            string path = RegistryBranchProvider.ComposePath(
                RegistryBranchProvider.ComposePath(SettingLocation.DTExpress, RegKeys.DevComm),
                RegKeys.Overrides);

            IEnumerable<string> values = RegistryHelper.ListValues(rootKey, path);

            var portInfos = new List<IPortInfo>();

            foreach (string value in values)
            {
                // Only a value named exactly PortName is read, so at most one port comes from this
                // key. Values that are not strings are skipped.
                if (value == "PortName")
                {
                    string portName = RegistryHelper.ReadValue(rootKey, path, value) as string;

                    if (portName != null)
                    {
                        portInfos.Add(new PortInfo(PortType.Serial, portName, LocalizableStrings.SerialPortLabel));
                    }
                }
            }

            return portInfos;
        }

        private static IEnumerable<IPortInfo> GetSystemPorts()
        {
            var exportList = new List<IPortInfo>();

            // Room for 65,535 UTF-16 characters, which is 131,070 bytes.
            int bufferSize = ushort.MaxValue;
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize * sizeof(char));

            try
            {
                // With a null device name, QueryDosDeviceW writes every DOS device name, each
                // ending in a null character. It returns the number of characters written, or 0 on
                // failure, in which case no ports are added.
                bufferSize = QueryDosDeviceW(null, buffer, (uint)bufferSize);

                if (bufferSize > 0)
                {
                    // Splitting on null characters leaves empty entries at the end. The StartsWith
                    // filter drops them along with every name that does not start with COM.
                    var fullList = Marshal.PtrToStringUni(buffer, bufferSize).Split('\0');

                    exportList.AddRange(

                        from t
                            in fullList
                        where
                            t.StartsWith(Com)
                        select
                            new PortInfo(PortType.Serial, t, LocalizableStrings.SerialPortLabel)
                        );
                }
            }
            catch (Exception eException)
            {
                throw new SystemException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.SystemPortsRetrieveError, eException.Message));
            }
            finally
            {
                // Frees the unmanaged buffer on success and also when the wrapped exception is
                // thrown.
                Marshal.FreeHGlobal(buffer);
            }

            return exportList.ToArray();
        }
    }
}
