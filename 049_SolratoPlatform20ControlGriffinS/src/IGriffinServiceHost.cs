/*
 * Defines a service-host contract; InheritedExport makes MEF export any implementing class under
 * this interface without its own Export attribute.
 */
namespace Solrato.Platform20.Control.GriffinServices
{
    using System.ComponentModel.Composition;
    using Solrato.Platform20.Control.Interfaces;
    
    [InheritedExport(typeof(IGriffinServiceHost))]
    public interface IGriffinServiceHost
    {
        void Initialize(IControlSoftware controlSoftware);

        void StartServiceThread();
        void TerminateServiceThread();
    }
}
