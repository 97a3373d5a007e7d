/*
 * Exposes a MEF CompositionContainer through IServiceLocator by forwarding each lookup to the
 * matching container method. Because it is itself an export with an importing constructor,
 * composition builds it and supplies the container as an import. Errors from the container, such
 * as a missing or ambiguous export, reach the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Solrato.Platform20.Common.Services
{
    [Export(typeof(IServiceLocator))]
    public class ServiceLocator : IServiceLocator
    {
        private CompositionContainer Container { get; set; }

        [ImportingConstructor]
        public ServiceLocator(CompositionContainer container)
        {
            Container = container;
        }

        public T GetExportedValue<T>()
        {
            return Container.GetExportedValue<T>();
        }

        public IEnumerable<T> GetExportedValues<T>()
        {
            return Container.GetExportedValues<T>();
        }

        public T GetExportedValue<T>(string contractName)
        {
            return Container.GetExportedValue<T>(contractName);
        }

        public IEnumerable<T> GetExportedValues<T>(string contractName)
        {
            return Container.GetExportedValues<T>(contractName);
        }

        public IEnumerable<Lazy<T, TMetadataView>> GetExports<T, TMetadataView>()
        {
            return Container.GetExports<T, TMetadataView>();
        }
    }
}
