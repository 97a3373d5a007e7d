/*
 * Mdl runs get the provider that derives missing contact and dissociation times; every other run
 * type gets one that does nothing.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal static class FallbackProviderFactory
    {
        public static IFallbackProvider Create(RunTypeEnumeration applicationType)
        {
            return (applicationType == RunTypeEnumeration.Mdl) ? new MdlFallbackProvider() : new NoFallbackProvider();
        }
    }
}
