/*
 * Describes one communication port by name, description and type; the name is fixed at
 * construction, while the description and type can be changed later.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    internal class PortInfo : IPortInfo
    {
        internal PortInfo(PortType portType, string portName, string description)
        {
            PortName = portName;
            Description = description;
            Type = portType;
        }

        public string PortName
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            set;
        }

        public PortType Type
        {
            get;
            set;
        }
    }
}
