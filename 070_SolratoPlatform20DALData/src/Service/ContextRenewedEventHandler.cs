namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Event handler invoked when contex is renewed.
    /// </summary>
    /// <param name="service">The service where the event occurs.</param>
    public delegate void ContextRenewedEventHandler(AssayManagerService.AssayManagerService service);
}
