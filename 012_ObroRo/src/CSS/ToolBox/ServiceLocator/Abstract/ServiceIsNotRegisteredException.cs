using System;
using System.Globalization;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Thrown by ApplicationWideServices.Lookup for a service type that nothing registered.
    /// </summary>
    public class ServiceIsNotRegisteredException : ResuscitationSuiteException
    {
        public ServiceIsNotRegisteredException(Type serviceType)
            : base(string.Format(CultureInfo.InvariantCulture, "Service '{0}' is not registered.", serviceType))
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }
    }
}
