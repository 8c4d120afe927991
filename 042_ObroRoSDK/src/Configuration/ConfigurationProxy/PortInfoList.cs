/*
 * Builds one entry per port returned by GetAllPorts. An entry is marked available when that same
 * object is in Ports, and enabled when a port with the same name and type is in AssignedPorts.
 * Callers flip IsEnabled on entries and then call Save. Save brings AssignedPorts in line by
 * removing disabled ports and adding enabled ones not yet assigned, then runs the base Save.
 * Reload, used by the constructor and Refresh, discards the entries and rebuilds them, so unsaved
 * IsEnabled changes are lost. Save and Reload run under the inherited SyncRoot lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal sealed class PortInfoList : SettingsStorageManager , IPortInfoList
    {
        /// <summary>
        /// Rebuilt on each Reload; Count, the indexer and both enumerators read it without taking
        /// the lock.
        /// </summary>
        private readonly List<PortInfo> _portInfos = new List<PortInfo>();

        public PortInfoList(IProductConfiguration productConfiguration) : base(productConfiguration)
        {
            Reload();
        }

        public int Count { get { return _portInfos.Count; } }
        public IPortInfo this[int index] { get { return _portInfos[index]; } }

        public IEnumerator GetEnumerator()
        {
            return _portInfos.GetEnumerator();
        }

        public void Refresh()
        {
            Reload();
        }

        public override void Save()
        {
            lock (SyncRoot)
            {
                var assignedPortInfos = ProductConfiguration.FeatureSpecificSettings.DeviceCommunicationSettings.AssignedPorts;

                foreach (var userSelection in _portInfos)
                {
                    // Stays true until an assigned port with the same name and type is found for
                    // an enabled selection.
                    bool doesNotExit = true;
                    foreach (ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IPortInfo assignedPort in assignedPortInfos)
                    {
                        if (assignedPort.PortName == userSelection.InternalPortInfo.PortName && assignedPort.Type == userSelection.InternalPortInfo.Type)
                        {
                            if (!userSelection.IsEnabled)
                            {
                                // The break right after Remove stops the loop from continuing over
                                // the modified collection, so at most one matching assigned port
                                // is removed per selection.
                                assignedPortInfos.Remove(assignedPort);
                                break;
                            }
                            doesNotExit = false;
                        }
                    }
                    if (userSelection.IsEnabled)
                    {
                        // Adds the entry's own internal port object. A second Save then finds it
                        // by name and type and adds nothing.
                        if (doesNotExit)
                        {
                            assignedPortInfos.Add(userSelection.InternalPortInfo);
                        }
                    }
                }
                base.Save();
            }
        }

        public override void Reload()
        {
            lock (SyncRoot)
            {
                _portInfos.Clear();
                // Registered child managers are reloaded before the port settings are read below.
                base.Reload();
                var devicesCommunicationSettings = ProductConfiguration.FeatureSpecificSettings.DeviceCommunicationSettings;
                var ports = devicesCommunicationSettings.Ports;
                var assignedPorts = devicesCommunicationSettings.AssignedPorts;
                var allPorts = devicesCommunicationSettings.GetAllPorts();
                foreach (ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IPortInfo port in allPorts)
                {
                    var portInfo = new PortInfo(port);
                    foreach (ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IPortInfo builtInPort in ports)
                    {
                        // Both sides are interface-typed, so == here is reference equality, while
                        // enabled status below is matched by name and type.
                        if (builtInPort == port)
                        {
                            portInfo.IsAvailable = true;
                        }
                    }
                    foreach (ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IPortInfo assignedPort in assignedPorts)
                    {
                        if (assignedPort.Type == port.Type && assignedPort.PortName == port.PortName)
                        {
                            portInfo.IsEnabled = true;
                        }
                    }
                    _portInfos.Add(portInfo);
                }
            }
        }

        /// <summary>
        /// Returns the same list enumerator as the non-generic GetEnumerator.
        /// </summary>
        IEnumerator<IPortInfo> IEnumerable<IPortInfo>.GetEnumerator()
        {
            return _portInfos.GetEnumerator();
        }
    }

    /// <summary>
    /// Wraps one internal port. Name and Description read through to it. IsEnabled and IsAvailable
    /// are plain flags set by Reload or the caller, and reach the settings only through
    /// PortInfoList.Save.
    /// </summary>
    internal class PortInfo : IPortInfo
    {
        public PortInfo(ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IPortInfo portInfo)
        {
            InternalPortInfo = portInfo;
        }

        public string Name { get { return InternalPortInfo.PortName;} }
        public string Description { get { return InternalPortInfo.Description;} }
        public ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IPortInfo InternalPortInfo { get; private set; }
        public bool IsEnabled { get; set; }
        public bool IsAvailable { get; set; }
    }
}
