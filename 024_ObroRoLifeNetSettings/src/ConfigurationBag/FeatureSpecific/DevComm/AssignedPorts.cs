/*
 * Keeps the communication ports recorded in the registry as one subkey per port, each holding a
 * description and a port type. AssignedPorts loads its AssignedPortInfo children on construction
 * and on Reload. Add puts new entries into memory, and Remove queues entries so Save can delete
 * their subkeys before it saves the remaining ones.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    internal class AssignedPorts : DynamicSettingsBagCollection<AssignedPortInfo>, IAssignedPortInfoList
    {
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "SettingsBag owns the constructed AssignedPortsInfo objects.")]
        internal AssignedPorts(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // The base class builds each child through CreateAssignedPort, passing the port name,
            // root key and subkey path.
            ReloadNonDirtyData(CreateAssignedPort);
        }

        public IEnumerator GetEnumerator()
        {
            return SettingsBagCollection.GetEnumerator();
        }

        public int Count { get { return SettingsBagCollection.Count; } }

        public IPortInfo this[int idx] { get { return SettingsBagCollection[idx]; } }

        // called by DC to store ports that are opened since last reload.
        public void Add(IPortInfo portInfo)
        {
            // A port counts as already present only when its name, description and type all match
            // an existing entry.
            if (Find(portInfo) == null)
            {
                string sRegistryBranch = RegistryBranch;
                // The child's subkey is this collection's branch plus the port name, so a port
                // named COM3 goes under a COM3 subkey.
                sRegistryBranch = RegistryBranchProvider.ComposePath(sRegistryBranch, portInfo.PortName);
                var assignedPortInfo = CreateAssignedPort(portInfo.PortName, RootKey, sRegistryBranch);
                assignedPortInfo.Type = portInfo.Type;
                assignedPortInfo.Description = portInfo.Description;

                SettingsBagCollection.Add(assignedPortInfo);
            }
        }

        // called by DC to delete ports that are closed since last reload.
        public void Remove(IPortInfo portInfo)
        {
            var found = Find(portInfo);
            if (found != null)
            {
                SettingsBagCollection.Remove(found);
                // The subkey of a removed entry is deleted only when Save runs, so a Reload in
                // between discards the deletion.
                _portsForDelete.Add(found);
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "SettingsBag owns the constructed AssignedPortsInfo objects.")]
        private AssignedPortInfo CreateAssignedPort(string portName, RootKeys rootKey, string location)
        {
            return new AssignedPortInfo(this, portName, rootKey, location);
        }

        private AssignedPortInfo Find(IPortInfo portInfo)
        {
            return SettingsBagCollection.Find(
                item => item.PortName == portInfo.PortName
                        && item.Description == portInfo.Description
                        && item.Type == portInfo.Type
                );
        }

        public override void Reload()
        {
            // Pending deletions are discarded first, so a Reload cancels any Remove that has not
            // been saved yet.
            _portsForDelete.Clear();
            ReloadNonDirtyData(CreateAssignedPort);

        }

        private readonly List<AssignedPortInfo> _portsForDelete = new List<AssignedPortInfo>();

        public override void Save()
        {
            // Queued subkeys are deleted by port name before the live entries are saved. A port
            // removed and then added again under the same name is therefore written after its old
            // subkey is gone, not deleted afterwards.
            _portsForDelete.ForEach(item => RemoveSettingsBag(item.PortName));
            SettingsBagCollection.ForEach(item => item.Save());
            _portsForDelete.Clear();
        }
    }

    internal class AssignedPortInfo : SettingsBag, IPortInfo
    {
        private readonly StringSetting _portType;
        private readonly StringSetting _description;

        internal AssignedPortInfo(SettingsBag owner,
            string portName,
            RootKeys rootKey, string location
            )
            : base(owner, rootKey, location)
        {
            // When nothing is stored, the description falls back to Unk and the type to the
            // Unknown member name.
            AddSettingToBag(_description = new StringSetting(this, "Description", AssignedPortInfoDefaults.Description));
            AddSettingToBag(_portType = new StringSetting(this, "PortType", AssignedPortInfoDefaults.Type.ToString()));

            // PortName is part of the key, and is not managed by SettingsBag
            PortName = portName;
        }

        public string PortName { get; private set; }

        public string Description
        {
            get { return _description.StringValue; }
            set { _description.Value = value; }
        }

        public PortType Type
        {
            get
            {
                PortType portType;
                // The type is stored as the text of the enum member. Text that does not parse back
                // to a PortType, such as an empty value, reads as Unknown.
                if (!Enum.TryParse(_portType.StringValue, out portType))
                {
                    portType = AssignedPortInfoDefaults.Type;
                }
                return portType;
            }
            set { _portType.Value = value.ToString(); }
        }

        /// <summary>
        /// Status is a plain in-memory property that is not registered with the bag, so it is
        /// neither loaded nor saved.
        /// </summary>
        public string Status { get; set; }

        private static class AssignedPortInfoDefaults
        {
            public const string Description = "Unk";
            public const PortType Type = PortType.Unknown;
        }
    }
}
