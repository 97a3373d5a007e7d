/*
 * Declares a handler for renewed AssayManagerService contexts and an internal callback for the
 * same event.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService
{
    public delegate void ContextRenewedEventHandler(AssayManagerService service);

    internal interface IContextManagerCallback
    {
        void ContextRenewed();
    }
}
