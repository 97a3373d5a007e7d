/*
 * Internal contract for opening and closing a WCF ServiceHost, with a retry timeout exposed
 * alongside.
 */
namespace Solrato.Platform20.Control.GriffinServices
{
    using System.ServiceModel;

    internal interface IWcfHost
    {
        int RetryTimeout { get; }
        bool WcfHostOpen(ServiceHost host);
        void WcfHostClose(ServiceHost host);
    }
}
