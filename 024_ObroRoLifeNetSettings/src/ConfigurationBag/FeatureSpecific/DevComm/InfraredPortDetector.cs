using System;
using System.Configuration;
using System.Linq;
using System.Security;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    /// <summary>
    /// Attempts to detect infrared port by traversing registry enum branches.
    /// <para>
    /// OS can report infrared port by following schemas:
    /// 1) HKLM/SYSTEM/CurrentControlSet/Enum/Root/INFRARED:
    ///    - any subkey present
    /// 2) HKLM/SYSTEM/CurrentControlSet/Enum/{enumerator}/{device id}/{instance id}:
    ///    - value Class is "Infrared"
    /// 3) HKLM/SYSTEM/CurrentControlSet/Enum/USB/{device id}/{instance id}:
    ///    - value ClassGUID refers to HKLM/SYSTEM/CurrentControlSet/Control/Class/{guid} with value Class "Infrared"
    /// </para>
    /// </summary>
    class InfraredPortDetector
    {
        /// <summary>
        /// Attempts to detect infrared port.
        /// </summary>
        /// <returns>true - infrared port is detected, false - infrared port is not detected</returns>
        public static bool DetectInfraredPort(out IPortInfo detectedPort)
        {
            // The out value stays null whenever the method returns false. It is set only together
            // with a true result.
            detectedPort = null;

            // The schemas are tried in order and the first match returns, so later branches are
            // scanned only when earlier ones find nothing.
            if (IsKeyAccessible(RootKeys.LocalMachine, @"SYSTEM\CurrentControlSet\Enum\Root\INFRARED"))
            {
                var ircomm = RegistryHelper.ListSubkeys(RootKeys.LocalMachine, @"SYSTEM\CurrentControlSet\Enum\Root\INFRARED");
                // An INFRARED key that exists but has no subkeys does not count as a port, and the
                // full Enum scan still runs.
                if (ircomm.Count() != 0)
                {
                    detectedPort = CreatePortInfo();
                    return true;
                }
            }

            // Enum branches traversing
            var enumeratorKeys = RegistryHelper.ListSubkeys(RootKeys.LocalMachine, @"SYSTEM\CurrentControlSet\Enum");
            foreach (var enumerator in enumeratorKeys)
            {
                var enumeratorPath = RegistryBranchProvider.ComposePath(@"SYSTEM\CurrentControlSet\Enum", enumerator);
                // Keys the current account cannot read are skipped rather than ending the scan.
                // Other registry failures still propagate.
                if (!IsKeyAccessible(RootKeys.LocalMachine, enumeratorPath))
                    continue;

                var typeInstanceKeys = RegistryHelper.ListSubkeys(RootKeys.LocalMachine, enumeratorPath);
                foreach (var typeInstance in typeInstanceKeys)
                {
                    var deviceIdPath = RegistryBranchProvider.ComposePath(enumeratorPath, typeInstance);
                    if (!IsKeyAccessible(RootKeys.LocalMachine, deviceIdPath))
                        continue;

                    var instanceIdKeys = RegistryHelper.ListSubkeys(RootKeys.LocalMachine, deviceIdPath);
                    foreach (var instanceIdKey in instanceIdKeys)
                    {
                        var devicePath = RegistryBranchProvider.ComposePath(deviceIdPath, instanceIdKey);
                        // A device without a Class value, or with a non-string one, yields null
                        // and never matches.
                        var deviceClass = RegistryHelper.ReadValue(RootKeys.LocalMachine, devicePath, "Class") as string;
                        // Class type is specified as "Infrared", detect device.
                        if (deviceClass == "Infrared")
                        {
                            detectedPort = CreatePortInfo();
                            return true;
                        }
                    }
                }
            }

            // USB devices traversing
            var usbKeys = RegistryHelper.ListSubkeys(RootKeys.LocalMachine, @"SYSTEM\CurrentControlSet\Enum\USB");
            foreach (var usbDeviceId in usbKeys)
            {
                var usbDeviceIdPath = RegistryBranchProvider.ComposePath(@"SYSTEM\CurrentControlSet\Enum\USB", usbDeviceId);
                if (!IsKeyAccessible(RootKeys.LocalMachine, usbDeviceIdPath))
                    continue;

                var usbInstanceIdKeys = RegistryHelper.ListSubkeys(RootKeys.LocalMachine, usbDeviceIdPath);
                foreach (var instanceIdKey in usbInstanceIdKeys)
                {
                    var deviceClassGuid = RegistryHelper.ReadValue(RootKeys.LocalMachine, RegistryBranchProvider.ComposePath(usbDeviceIdPath, instanceIdKey), "ClassGUID") as string;
                    // The ClassGUID value is used as written as the subkey name under
                    // Control\Class. This pass finds USB devices whose instance key has no Class
                    // value of its own but whose class key has one.
                    var deviceClass = RegistryHelper.ReadValue(RootKeys.LocalMachine, RegistryBranchProvider.ComposePath(@"SYSTEM\CurrentControlSet\Control\Class", deviceClassGuid), "Class") as string;
                    // Class type is specified as "Infrared", detect device.
                    if (deviceClass == "Infrared")
                    {
                        detectedPort = CreatePortInfo();
                        return true;
                    }
                }
            }

            // Do not known the exact infrared port
            return false;
        }

        /// <summary>
        /// Safe check for key availability.
        /// <para>Prevents service from crash, if current used account can't access the key.</para>
        /// </summary>
        private static bool IsKeyAccessible(RootKeys rootKey, string keyPath)
        {
            // Only a ConfigurationErrorsException that wraps a security denial is turned into
            // false.
            try
            {
                return RegistryHelper.IsKeyAvailable(rootKey, keyPath);
            }
            catch (ConfigurationErrorsException ex)
            {
                // The exact type is compared, so subclasses of SecurityException and every other
                // configuration error are rethrown.
                if(ex.InnerException != null && ex.InnerException.GetType() == typeof(SecurityException))
                    // Hack: cannot access key due security policy
                    return false;

                throw;
            }
        }

        private static IPortInfo CreatePortInfo()
        {
            return new PortInfo(PortType.Infrared, LocalizableStrings.InfraredPortDescription, LocalizableStrings.InfraredPortLabel);
        }
    }
}
