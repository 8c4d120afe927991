/*
 * Process-wide registry mapping a service type to a factory that produces it. The static
 * constructor runs DefaultServices.RegisterAll before the first Register or Lookup, so the
 * defaults exist from the start. Registering a type again replaces its factory.
 */
using System;
using System.Collections.Generic;

using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;

namespace ObroRo.CSS.ToolBox.ServiceLocator
{
    public static class ApplicationWideServices
    {
        private static readonly Dictionary<Type, ServiceFactory<IService>> Services = new Dictionary<Type, ServiceFactory<IService>>();

        static ApplicationWideServices()
        {
            var applicationServices = new DefaultServices();
            applicationServices.RegisterAll();
        }

        public static void Register<TService>(ServiceFactory<TService> service) where TService : class, IService
        {
            Services[typeof(TService)] = service;
        }

        public static void Register<TService>(TService service) where TService : class, IService
        {
            // An instance is wrapped in a factory that returns that same object on every Lookup.
            Register(new ServiceFactory<TService>(delegate { return service; }));
        }

        public static TService Lookup<TService>() where TService : class, IService
        {
            ServiceFactory<IService> service;
            if (Services.TryGetValue(typeof(TService), out service))
            {
                // The factory runs on every call; an unregistered type throws
                // ServiceIsNotRegisteredException instead of returning null.
                return (TService)service();
            }

            throw new ServiceIsNotRegisteredException(typeof(TService));
        }
    }
}
