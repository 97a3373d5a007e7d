/*
 * Lets ServiceInstanceHandler report the current AssayManagerService each time its context is
 * renewed.
 */
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    internal interface IServiceInstanceHandlerCallback
    {
        void OnContextRenewed(AssayManagerService service);
    }
}
