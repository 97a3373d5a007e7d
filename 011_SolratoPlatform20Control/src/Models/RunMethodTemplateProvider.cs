/*
 * Gives interface access to reading and writing a run's method template by forwarding both calls
 * to VersionedMethodTemplateMapper; reading may yield null.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control;

namespace Solrato.Platform20.Control.Models
{
    internal sealed class RunMethodTemplateProvider : IRunMethodTemplateProvider
    {
        public MethodTemplate? GetMethodTemplate(Run run)
        {
            return VersionedMethodTemplateMapper.GetMethodTemplate(run);
        }

        public void SetMethodTemplate(Run run, MethodTemplate methodTemplate)
        {
            VersionedMethodTemplateMapper.SetMethodTemplate(run, methodTemplate);
        }
    }
}
