/*
 * Callbacks for starting or cancelling a database connection test.
 */
namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public interface IDatabaseTestConnectionCallback
    {
        void ConnectTest();
        void CancelConnectTest();
    }
}
