/*
 * An in-memory IServiceLocator where objects are registered by hand, each with a set of contract
 * names, and looked up again by generic type. Registrations are grouped by the typeof(T) of the
 * Add call, so an object added as a concrete class is not found when asked for by its interface.
 * GetExports always returns an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Services
{
    public class InjectableServiceLocator : IServiceLocator
    {
        struct InjectedDatum
        {
            public Type Type { get; }
            /// <summary>
            /// Copied into a HashSet, so duplicate contract names collapse and a lookup by name is
            /// a set membership test.
            /// </summary>
            public HashSet<string> Contracts { get; }
            public object Export { get; }

            public InjectedDatum(Type t, IEnumerable<string> contracts, object export)
            {
                this.Type = t;
                this.Contracts = new HashSet<string>(contracts);
                this.Export = export;
            }
        }

        private Dictionary<Type, List<InjectedDatum>> _typeInjectionMap = new Dictionary<Type, List<InjectedDatum>>();

        /// <summary>
        /// Creates and stores an empty list the first time a type is asked for, so reads also add
        /// keys to the map.
        /// </summary>
        List<InjectedDatum> GetAll<T>()
        {
            var t = typeof(T);
            List<InjectedDatum> existing;
            if (!_typeInjectionMap.TryGetValue(t, out existing))
            {
                existing = new List<InjectedDatum>();
                _typeInjectionMap.Add(t, existing);
            }
            return existing;
        }
        
        public void Add<T>(T obj, params string[] contracts)
        {
            this.Add(obj, (IEnumerable<string>)contracts);
        }

        public void Add<T>(T obj, IEnumerable<string> contracts)
        {
            var t = typeof(T);
            this.GetAll<T>().Add(new InjectedDatum(t, contracts, obj));
        }

        public T GetExportedValue<T>()
        {
            // Single throws InvalidOperationException when zero or more than one object is
            // registered for T, whatever their contracts.
            return (T)this.GetAll<T>().Single().Export;
        }

        public IEnumerable<T> GetExportedValues<T>()
        {
            return this.GetAll<T>().Select(exp => exp.Export).Cast<T>();
        }

        public T GetExportedValue<T>(string contractName)
        {
            // First returns the earliest registration that carries the contract and throws when
            // none does.
            return (T)this.GetAll<T>().First(exp => exp.Contracts.Contains(contractName)).Export;
        }

        public IEnumerable<T> GetExportedValues<T>(string contractName)
        {
            return this.GetAll<T>().Where(exp => exp.Contracts.Contains(contractName)).Select(exp => exp.Export).Cast<T>();
        }

        public IEnumerable<Lazy<T, TMetadataView>> GetExports<T, TMetadataView>()
        {
            return Enumerable.Empty<Lazy<T, TMetadataView>>();
        }
    }
}
