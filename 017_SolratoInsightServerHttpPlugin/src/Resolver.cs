/*
 * Supplies Web API with fresh clones of controller instances registered by type, through a single
 * scope that is the resolver itself.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;

namespace Solrato.Insight.Server.HttpPlugin
{
    /// <summary>
    /// A dependency resolver that hands out clones of registered singletons.
    /// </summary>
    internal sealed class Resolver : IDependencyResolver, IDependencyScope
    {
        private Dictionary<Type, ICloneable> Singletons { get; } = new Dictionary<Type, ICloneable>();

        public void Add<T>(T singleton) where T : ICloneable
        {
            // Keyed by the static type T; adding a second instance of the same type throws
            // ArgumentException.
            Singletons.Add(typeof(T), singleton);
        }

        public IDependencyScope BeginScope()
        {
            return this;
        }

        public void Dispose()
        {
        }

        public object GetService(Type serviceType)
        {
            if (!Singletons.TryGetValue(serviceType, out var instance))
            {
                // Null tells Web API that no instance is registered for this type.
                return null;
            }

            return instance.Clone();
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return new[] {GetService(serviceType)};
        }
    }
}
