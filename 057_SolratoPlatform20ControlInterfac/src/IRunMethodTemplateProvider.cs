/*
 * Contract for getting and setting the method template that belongs to a run.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces
{
    public interface IRunMethodTemplateProvider
    {
        MethodTemplate GetMethodTemplate(Run run);

        void SetMethodTemplate(Run run, MethodTemplate methodTemplate);
    }
}
