// Stand-in for the TinyIoC container (TinyIoC is not served here): the one shared container that
// App.OnStartup registers the platform services in and the program's code resolves them from.
using System;
using System.Collections.Generic;

namespace TinyIoC
{
    public sealed class TinyIoCContainer
    {
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        public void Register<RegisterType>(RegisterType instance) where RegisterType : class
        {
            lock (instances)
            {
                instances[typeof(RegisterType)] = instance;
            }
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            lock (instances)
            {
                if (instances.TryGetValue(typeof(ResolveType), out object instance))
                {
                    return (ResolveType)instance;
                }
            }
            throw new InvalidOperationException("Unable to resolve type: " + typeof(ResolveType).FullName);
        }
    }
}
