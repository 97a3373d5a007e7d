/*
 * Entity root carrying a single versioned method template, which is null until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot
{
    using Solrato.Platform20.DAL.Entity.Version.Common;

    public class VersionedMethodTemplateRoot : EntityRoot
    {
        public VersionedMethodTemplate VersionedMethodTemplate { get; set; }
    }
}
